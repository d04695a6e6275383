namespace B3.CoreKit
{
	/// <summary>
	/// The products the shared kits can speak for.
	/// </summary>
	public enum Brand
	{
		AddOnIxneTra
	}

	/// <summary>
	/// The product the kits speak for in this process.
	/// </summary>
	public static class Branding
	{
		public static Brand Name { get; set; }
	}
}
