// Stand-in for the Wing backend SDK: the currency product data the store reads.
namespace Wing {
	public class WingCurrency {
		public int gold, diamond;
	}

	public class WingCurrencyProduct {
		public string productNameUnique;
		public WingCurrency resultCurrency = new WingCurrency();
	}
}
