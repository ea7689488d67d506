/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace PELVILIA
{
    public class SupportLib
    {
        public SupportLib()
        {
        }
    }
}
