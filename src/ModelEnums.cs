/*
 * Nests a Warehouse enumeration in ModelEnums; its only member is E1.
 */
namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public class ModelEnums
    {
        public enum Warehouse
        {
            E1
        }
    }
}
