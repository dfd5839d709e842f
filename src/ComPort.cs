namespace RenraRix
{
    /// <summary>
    /// Every operation is a no-op until a subclass overrides it.
    /// </summary>
    public class ComPort
    {
        public virtual void Open(string strPrinterName)
        {
        }

        public virtual void Close()
        {
        }

        public virtual int Write(byte[] bBuffer)
        {
            return 0;
        }

        public virtual byte[] Read()
        {
            // Callers get null, not an empty array, unless a subclass overrides this.
            return null;
        }

        public virtual void CleanRX()
        {
        }

        public virtual void CleanTX()
        {
        }
    }
}
