/*
 * Names the six kinds of value a JSON element can hold.
 */
using UnityEngine;
using System;

namespace Boomlagoon.JSON {
    public enum JSONValueType {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null,
    }
}
