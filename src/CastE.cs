using System;

public static class CastE {

    /// Casts |from| to TTo, throwing an InvalidCastException that names both types when it is not
    /// a TTo. Null stays null.
    public static TTo Cast<TFrom, TTo> (TFrom from) where TTo : class {
        object value = from;
        if (value == null) {
            return null;
        }
        TTo result = value as TTo;
        if (result == null) {
            throw new InvalidCastException(string.Format("Cannot cast {0} (a {1}) to {2}.", typeof(TFrom), value.GetType(), typeof(TTo)));
        }
        return result;
    }
}
