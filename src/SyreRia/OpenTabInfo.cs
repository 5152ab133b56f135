namespace SyreRia
{
    public class OpenTabInfo
    {
        private string checkId;
        private string sessionId;
        private string orderId;
        private string pinCode;
        private float tipAmount;
        private float subTotal;
        private float total;
        private float tax;
        private FoodOrder[] orders;

        public OpenTabInfo()
        {
        }

        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }

        public string SessionId
        {
            get { return sessionId; }
            set { sessionId = value; }
        }

        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        public string PinCode
        {
            get { return pinCode; }
            set { pinCode = value; }
        }

        public float TipAmount
        {
            get { return tipAmount; }
            set { tipAmount = value; }
        }

        public float SubTotal
        {
            get { return subTotal; }
            set { subTotal = value; }
        }

        public float Total
        {
            get { return total; }
            set { total = value; }
        }

        public float Tax
        {
            get { return tax; }
            set { tax = value; }
        }

        public FoodOrder[] Orders
        {
            get { return orders; }
            set { orders = value; }
        }
    }
}
