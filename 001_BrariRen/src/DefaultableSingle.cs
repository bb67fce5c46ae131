/*
 * Wraps a float together with a flag that marks it as either a set number or a "default" (unset)
 * state, so a property can tell "not specified" apart from any real number.
 * default(DefaultableSingle) and Parse of null or empty text give the default state, while the
 * float constructor gives a set value. Comparison puts every default value before every set value,
 * equality allows a tolerance of 0.0001, and formatting renders the default state as an empty
 * string. The IConvertible members pass numeric conversions on to the stored float.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace BrariRen
{
    [Serializable()]
    [TypeConverter(typeof(BrariRen.Design.DefaultableSingleTypeConverter))]
    public struct DefaultableSingle : IConvertible, IFormattable, IComparable
    {
        /// <summary>
        /// False only for default(DefaultableSingle) or a copy of one; the float constructor always
        /// sets it to true.
        /// </summary>
        bool isSingle;
        /// <summary>
        /// Has meaning only while isSingle is true; for default(DefaultableSingle) it holds 0.
        /// </summary>
        float value;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDefault
        {
            get
            {
                return (!(isSingle));
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Value
        {
            get
            {
                return (value);
            }
        }

        public DefaultableSingle(float value)
        {
            this.isSingle = true;
            this.value = value;
        }

        /// <summary>
        /// Copies the flag as well as the number, so copying a default value gives a default value.
        /// </summary>
        public DefaultableSingle(DefaultableSingle value)
        {
            this.isSingle = value.isSingle;
            this.value = value.value;
        }

        /// <summary>
        /// A default value sorts before any set value whatever the number: default against set 5
        /// returns -1, and set 5 against default returns 1. Two values in the same state compare by
        /// their floats. Any argument that is not a DefaultableSingle, null included, throws
        /// ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj is DefaultableSingle)
            {
                DefaultableSingle target = (DefaultableSingle)obj;
                if (isSingle != target.isSingle)
                {
                    if (isSingle)
                        return (1);
                    return (-1);
                }
                return (this.value.CompareTo(target.Value));
            }
            throw (new System.ArgumentException(string.Empty, "obj"));
        }

        /// <summary>
        /// This and the other numeric conversions read the stored float even in the default state,
        /// so default(DefaultableSingle) converts to 0.
        /// </summary>
        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToUInt64(provider));
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToSByte(provider));
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToDouble(provider));
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToDateTime(provider));
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToSingle(provider));
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToBoolean(provider));
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToInt32(provider));
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToUInt16(provider));
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToInt16(provider));
        }

        /// <summary>
        /// Goes through IFormattable so the default state gives an empty string rather than "0".
        /// </summary>
        string IConvertible.ToString(IFormatProvider provider)
        {
            return (((IFormattable)this).ToString(null, provider));
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToByte(provider));
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToChar(provider));
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToInt64(provider));
        }

        TypeCode IConvertible.GetTypeCode()
        {
            return (TypeCode.Single);
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToDecimal(provider));
        }

        /// <summary>
        /// Returns a copy for its own type and the formatted text for string; every other target
        /// type is handed to the float's own conversion.
        /// </summary>
        object IConvertible.ToType(Type type, IFormatProvider provider)
        {
            if (type == typeof(DefaultableSingle))
            {
                return (new DefaultableSingle(this));
            }
            if (type == typeof(string))
            {
                return (((IConvertible)this).ToString(provider));
            }
            return (((IConvertible)this.value).ToType(type, provider));
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            return (((IConvertible)(this.value)).ToUInt32(provider));
        }

        /// <summary>
        /// The default state gives an empty string whatever the format; a set value uses the
        /// float's formatting with the given format and provider.
        /// </summary>
        string IFormattable.ToString(string format, IFormatProvider provider)
        {
            if (IsDefault)
            {
                return (string.Empty);
            }
            return (this.value.ToString(format, provider));
        }

        /// <summary>
        /// Two values are equal when they are in the same state and their floats differ by less
        /// than 0.0001: set 1.00005 equals set 1.0, but set 1.001 does not. A set value never
        /// equals a default one, even when both numbers are 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DefaultableSingle)
            {
                DefaultableSingle temp = (DefaultableSingle)obj;
                if (this.isSingle == temp.isSingle)
                {
                    return (Math.Abs(this.value - temp.value) < 0.0001f);
                }
            }
            return (false);
        }

        /// <summary>
        /// Only the float goes into the hash; the flag does not.
        /// </summary>
        public override int GetHashCode()
        {
            return (value.GetHashCode());
        }

        /// <summary>
        /// Uses the current culture; the default state gives an empty string.
        /// </summary>
        public override string ToString()
        {
            if (IsDefault)
            {
                return (string.Empty);
            }
            return (value.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Uses the same rule as Equals: same state and a difference under 0.0001.
        /// </summary>
        public static bool operator ==(DefaultableSingle left, DefaultableSingle right)
        {
            return ((left.isSingle == right.isSingle) && (Math.Abs(left.value - right.value) < 0.0001f));
        }

        public static bool operator !=(DefaultableSingle left, DefaultableSingle right)
        {
            return !(left == right);
        }

        /// <summary>
        /// A default value is less than any set value. Values in the same state compare as floats,
        /// so two default values (both 0) are never less than each other.
        /// </summary>
        public static bool operator <(DefaultableSingle left, DefaultableSingle right)
        {
            if (left.isSingle != right.isSingle)
            {
                if (left.IsDefault)
                    return (true);
                return (false);
            }
            return (left.value < right.value);
        }

        /// <summary>
        /// Mirror of the &lt; operator: a set value is always greater than a default one.
        /// </summary>
        public static bool operator >(DefaultableSingle left, DefaultableSingle right)
        {
            if (left.isSingle != right.isSingle)
            {
                if (left.IsDefault)
                    return (false);
                return (true);
            }
            return (left.value > right.value);
        }

        /// <summary>
        /// Null or empty text gives the default state. Any other text must parse as a float under
        /// the provider, so text such as "abc" makes float.Parse throw.
        /// </summary>
        public static DefaultableSingle Parse(string s, IFormatProvider provider)
        {
            if ((null != s) && (s.Length > 0))
            {
                return (new DefaultableSingle(float.Parse(s, provider)));
            }
            return (default(DefaultableSingle));
        }
    }
}
