/*
 * Extension methods turn a class instance into compressed JSON and back with FullSerializer. Each
 * call makes a new fsSerializer, so calls share no state, and each result is asserted to succeed
 * without warnings.
 */
using UnityEngine;
using FullSerializer;

public static class SerializationE
    {
    public static DataType FromJson<DataType> (this string serialized) where DataType : class {
        fsData data = fsJsonParser.Parse (serialized);
        object deserialized = null;
        fsSerializer serializer = new fsSerializer();
        // Deserializes by the static DataType; an object of another type comes back as null
        // through the as cast.
        serializer.TryDeserialize (data, typeof (DataType), ref deserialized).AssertSuccessWithoutWarnings ();
        return deserialized as DataType;
    }

    public static string ToJson<DataType> (this DataType obj) where DataType : class {
        fsSerializer serializer = new fsSerializer();
        fsData data;
        serializer.TrySerialize (typeof (DataType), obj, out data).AssertSuccessWithoutWarnings ();
        return fsJsonPrinter.CompressedJson (data);
    }

}
