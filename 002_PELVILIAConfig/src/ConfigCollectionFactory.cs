/*
 * Picks the configuration collection to build for a printer model and defines one small subclass
 * of ConfigCollectionBase per model. Create switches on the printer type and returns a fresh
 * subclass instance, or null for any type it does not list. Each subclass only calls the base
 * constructor and overrides CreateSupportFile3wnType to name the File3wnType it works with. N10
 * and N10A each have their own value, while the other five classes all answer NSF_3wn.
 */
namespace PELVILIA.Config
{
    public class ConfigCollectionFactory
    {
        /// <summary>
        /// A new object is built on every call, so callers never share one collection between
        /// calls. PT_NA and any other unlisted value fall to the default branch, so check the
        /// result for null before using it.
        /// </summary>
        public static ConfigCollectionBase Create(NobelLib.Enumeration.PrinterType type)
        {
            switch (type)
            {
                case NobelLib.Enumeration.PrinterType.PT_N10:           //XYZprinter Nobel 1.0
                    return new ConfigCollectionN10();

                case NobelLib.Enumeration.PrinterType.PT_N10A:          //XYZprinter Nobel 1.0A
                    return new ConfigCollectionN10A();

                case NobelLib.Enumeration.PrinterType.PT_NSF:           //XYZprinter Nobel Superfine
                    return new ConfigCollectionNSF();

                case NobelLib.Enumeration.PrinterType.PT_NSF20:         //XYZprinter Nobel Superfine 2.0
                    return new ConfigCollectionNSF20();

                case NobelLib.Enumeration.PrinterType.PT_NCASTPRO100XP: //XYZprinter Cast-Pro 100XP
                    return new ConfigCollectionNCASTPRO100XP();

                case NobelLib.Enumeration.PrinterType.PT_NDENTPRO100XP: //XYZprinter Dent-Pro 100XP
                    return new ConfigCollectionNDENTPRO100XP();

                case NobelLib.Enumeration.PrinterType.PT_NPARTPRO100XP: //XYZprinter Part-Pro 100XP
                    return new ConfigCollectionNPARTPRO100XP();

                // An unsupported model gives null here rather than an exception.
                default:
                    return null;
            }
        }
    }

    public class ConfigCollectionN10 : ConfigCollectionBase
    {
        public ConfigCollectionN10()
            : base()
        {

        }

        /// <summary>
        /// This override is the only member each subclass adds; it hands the model's File3wnType to
        /// the base class.
        /// </summary>
        protected override Enumeration.File3wnType CreateSupportFile3wnType()
        {
            return Enumeration.File3wnType.N10_3wn;
        }
    }

    public class ConfigCollectionN10A : ConfigCollectionBase
    {
        public ConfigCollectionN10A()
            : base()
        {

        }

        protected override Enumeration.File3wnType CreateSupportFile3wnType()
        {
            return Enumeration.File3wnType.N10A_3wn;
        }
    }

    public class ConfigCollectionNSF : ConfigCollectionBase
    {
        public ConfigCollectionNSF()
            : base()
        {

        }

        protected override Enumeration.File3wnType CreateSupportFile3wnType()
        {
            return Enumeration.File3wnType.NSF_3wn;
        }
    }

    public class ConfigCollectionNSF20 : ConfigCollectionBase
    {
        public ConfigCollectionNSF20()
            : base()
        {

        }

        protected override Enumeration.File3wnType CreateSupportFile3wnType()
        {
            // PT_NSF20 maps to NSF_3wn, the same value ConfigCollectionNSF returns, as do the
            // three classes below.
            return Enumeration.File3wnType.NSF_3wn;
        }
    }

    public class ConfigCollectionNCASTPRO100XP : ConfigCollectionBase
    {
        public ConfigCollectionNCASTPRO100XP()
            : base()
        {

        }

        protected override Enumeration.File3wnType CreateSupportFile3wnType()
        {
            // Cast-Pro, Dent-Pro and Part-Pro share the NSF_3wn value, so they differ from
            // ConfigCollectionNSF only in class identity.
            return Enumeration.File3wnType.NSF_3wn;
        }
    }

    public class ConfigCollectionNDENTPRO100XP : ConfigCollectionBase
    {
        public ConfigCollectionNDENTPRO100XP()
            : base()
        {

        }

        protected override Enumeration.File3wnType CreateSupportFile3wnType()
        {
            return Enumeration.File3wnType.NSF_3wn;
        }
    }

    public class ConfigCollectionNPARTPRO100XP : ConfigCollectionBase
    {
        public ConfigCollectionNPARTPRO100XP()
            : base()
        {

        }

        protected override Enumeration.File3wnType CreateSupportFile3wnType()
        {
            return Enumeration.File3wnType.NSF_3wn;
        }
    }
}
