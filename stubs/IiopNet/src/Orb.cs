// Stand-in for IIOP.NET's ORB settings, which cannot be had here: holds the values the channel callers set.
namespace Ch.Elca.Iiop.Idl
{
    public sealed class MappingConfiguration
    {
        public static readonly MappingConfiguration Instance = new MappingConfiguration();

        public bool UseBoxedInAny { get; set; }
    }
}

namespace Ch.Elca.Iiop.Services
{
    public enum CharSet
    {
        LATIN1,
        UTF8
    }

    public enum WCharSet
    {
        UTF16
    }
}

namespace omg.org.CORBA
{
    using Ch.Elca.Iiop.Services;

    public sealed class OrbServices
    {
        private static readonly OrbServices _Singleton = new OrbServices();

        public static OrbServices GetSingleton()
        {
            return _Singleton;
        }

        /// <summary>
        /// Set once a channel has opened a connection; the character sets are fixed from then on.
        /// </summary>
        internal bool InUse;

        private CharSet _CharSet = CharSet.LATIN1;
        private WCharSet _WCharSet = WCharSet.UTF16;

        public void OverrideDefaultCharSets(CharSet charSet, WCharSet wcharSet)
        {
            if (InUse)
                throw new BAD_INV_ORDER();
            _CharSet = charSet;
            _WCharSet = wcharSet;
        }
    }

    public class BAD_INV_ORDER : System.Exception
    {
        public BAD_INV_ORDER() : base("BAD_INV_ORDER: the ORB is already in use")
        {
        }
    }
}
