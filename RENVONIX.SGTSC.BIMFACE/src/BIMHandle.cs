/*
 * Declares an empty class whose constructor does nothing and holds no state.
 */
namespace RENVONIX.SGTSC.BIMFACE
{
    public class BIMHandle
    {
        public BIMHandle()
        {
            
        }
    }
}
