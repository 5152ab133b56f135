namespace SyreRia
{
    public class BaseEntity
    {
        private long id;

        public BaseEntity()
        {
        }

        public long Id
        {
            get { return id; }
            set { id = value; }
        }
    }
}
