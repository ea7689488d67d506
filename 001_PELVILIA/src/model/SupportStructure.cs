/*
 * Gives SupportStructure a public parameterless constructor that sets nothing and does nothing.
 */
namespace PELVILIA.model
{
    public partial class SupportStructure
    {
        public SupportStructure()
        {            
        }              
    }
}
