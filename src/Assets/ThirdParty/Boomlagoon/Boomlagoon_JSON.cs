using System;

namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        /// <summary>
        /// A String value type.
        /// </summary>
        String,
        /// <summary>
        /// A Number value type.
        /// </summary>
        Number,
        /// <summary>
        /// A JSONObject value type.
        /// </summary>
        Object,

        /// <summary>
        /// An Array value type.
        /// </summary>
        Array,

        /// <summary>
        /// A Boolean value type.
        /// </summary>
        Boolean,

        /// <summary>
        /// A Null value type.
        /// </summary>
        Null
    }
}
