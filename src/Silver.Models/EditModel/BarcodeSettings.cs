namespace Silver.Models.EditModel
{
	/// <summary>
	/// How a property shows as a barcode.
	/// </summary>
	public class BarcodeSettings
	{
	}
}
