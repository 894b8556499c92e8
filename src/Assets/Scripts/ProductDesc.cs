// The other half of the partial class Product: the description shown on a product card.
public partial class Product {
	// an empty description lets a ball skin show its skill limits instead
	public string GetDesc (string aDesc) {
		if (aDesc == null) return string.Empty;
		return aDesc;
	}
}
