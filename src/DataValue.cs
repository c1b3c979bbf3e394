/*
 * Holds a setting value as its text form, so one dictionary or preference store can carry strings,
 * numbers and booleans alike. Conversions into the type call ToString on the primitive, and
 * conversions out call the matching Parse on RealValue. A value read back therefore gets its type
 * only where it is assigned.
 */
using System;
using UnityEngine;

public class DataValue
{
    public DataValue() : base()
    {
    }

    public string RealValue { get; set; }

    public static implicit operator DataValue(string s)
    {
        return new DataValue() { RealValue = s };
    }

    public static implicit operator DataValue(float s)
    {
        return new DataValue() { RealValue = s.ToString() };
    }

    public static implicit operator DataValue(bool s)
    {
        return new DataValue() { RealValue = s.ToString() };
    }

    public static implicit operator DataValue(double s)
    {
        return new DataValue() { RealValue = s.ToString() };
    }

    public static implicit operator DataValue(int s)
    {
        return new DataValue() { RealValue = s.ToString() };
    }

    public static implicit operator DataValue(uint s)
    {
        return new DataValue() { RealValue = s.ToString() };
    }

    public static implicit operator DataValue(byte s)
    {
        return new DataValue() { RealValue = s.ToString() };
    }

    public static implicit operator DataValue(long s)
    {
        return new DataValue() { RealValue = s.ToString() };
    }

    /// <summary>
    /// Returns the stored text as it is, including null if RealValue was never set; a null
    /// DataValue throws NullReferenceException here.
    /// </summary>
    public static implicit operator string(DataValue dv)
    {
        return dv.RealValue;
    }

    /// <summary>
    /// Both this Parse and the ToString calls above follow the current culture, so "1.5" only reads
    /// back while the culture stays the same.
    /// </summary>
    public static implicit operator float(DataValue dv)
    {
        return float.Parse(dv.RealValue);
    }

    public static implicit operator double(DataValue dv)
    {
        return double.Parse(dv.RealValue);
    }

    public static implicit operator bool(DataValue dv)
    {
        // bool.Parse accepts the "True" or "False" that ToString wrote; empty text, as
        // LBSetting.Get returns for a missing key, throws FormatException.
        return bool.Parse(dv.RealValue);
    }

    public static implicit operator int(DataValue dv)
    {
        return int.Parse(dv.RealValue);
    }

    public static implicit operator uint(DataValue dv)
    {
        return uint.Parse(dv.RealValue);
    }

    /// <summary>
    /// Text outside 0 to 255, for example "300", throws OverflowException rather than wrapping.
    /// </summary>
    public static implicit operator byte(DataValue dv)
    {
        return Byte.Parse(dv.RealValue);
    }

    public static implicit operator long(DataValue dv)
    {
        return Int64.Parse(dv.RealValue);
    }
}
