namespace JalnoVo
{
    /// <summary>
    /// Pairs an item Id with one barcode for display.
    /// </summary>
    public class ItemDisplay
    {
        public string Id { get; set; }
        public string Barcode { get; set; }
    }
}
