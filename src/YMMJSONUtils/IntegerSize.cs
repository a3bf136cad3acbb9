/*
 * JSON helper enums: signed and unsigned integer widths from 64 down to 8 bits, float widths, and
 * the kinds of JSON value.
 */
using System;

namespace YMMJSONUtils {

    public enum IntegerSize {
        UInt64,
        Int64,
        UInt32,
        Int32,
        UInt16,
        Int16,
        UInt8,
        Int8
    }

    public enum FloatSize {
        Double,
        Single
    }

    public enum JObjectKind {
        Object,
        Array,
        String,
        Number,
        Boolean,
        Null
    }

}
