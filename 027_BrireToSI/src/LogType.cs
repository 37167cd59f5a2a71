/*
 * Bit flags that choose which kinds of logging are on. They combine with OR, and NONE (0) means
 * nothing is on.
 */
using BrireTo.Design;
using BrireTo.SI.Design;
using System;
using System.ComponentModel;

namespace BrireTo.SI
{
    [Flags]
    [TypeConverter(typeof(FlagsEnumConverter<LogType>))]
    public enum LogType
    {
        NONE = 0,
        HTTP = 1,
        JSON = 2,
        INSTRUMENT = 4,
        HISTORICAL = 8
    }
}
