/*
 * Base class for serialized data. Cast converts an instance to a derived data type through CastE.
 */
namespace Interfaces {
    public class SerializedData {
        public SerializedData() {
        }

        public DataType Cast<DataType>() where DataType : SerializedData {
            return CastE.Cast<SerializedData, DataType>( this );
        }
    }
}
