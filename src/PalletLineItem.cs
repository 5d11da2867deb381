/*
 * Holds one item number and its running quantity for a pallet. PalletGroup creates one with
 * quantity 1 on an item's first good tag and raises Qty for each later one.
 */
namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public class PalletLineItem
    {

        private string _ItemNumber;
        private int _Qty;

        public PalletLineItem() { }
        public PalletLineItem(string itemNumber, int qty)
        {
            this.ItemNumber = itemNumber;
            this.Qty = qty;
        }

        public string ItemNumber
        {
            get { return this._ItemNumber; }
            set { this._ItemNumber = value; }
        }

        public int Qty
        { 
            get { return this._Qty;} 
            set { this._Qty = value;}
        }
    }
}
