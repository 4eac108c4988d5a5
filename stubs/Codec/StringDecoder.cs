// Stand-in for the obfuscator's string runtime (Codec.StringDecoder). The real table of hidden
// strings is not part of this project, so a key is returned as its own decimal digits.
namespace Codec
{
    public static class StringDecoder
    {
        public static string DecodeString(int key)
        {
            return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
