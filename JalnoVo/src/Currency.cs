namespace JalnoVo
{
    /// <summary>
    /// A currency with its rate against the base currency. MaxMoney is an integer, so it cannot
    /// hold fractional limits.
    /// </summary>
    public class Currency
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public double ExchangeRate { get; set; }
        public int MaxMoney { get; set; }

    }
}
