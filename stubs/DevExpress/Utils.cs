// Stand-in for DevExpress.Utils (not served here): the enums and the SvgImage the program names.
using System;
using System.ComponentModel;
using System.Globalization;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum WordWrap { Default, NoWrap, Wrap }
    public enum DefaultBoolean { True, False, Default }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>Holds the bytes of an SVG image; the stand-in does not draw it.</summary>
    [TypeConverter(typeof(SvgImageConverter))]
    public class SvgImage
    {
        public SvgImage(byte[] data) { Data = data; }
        public byte[] Data { get; }
    }

    public class SvgImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is byte[] data ? new SvgImage(data) : base.ConvertFrom(context, culture, value);
    }
}
