/// <summary>
/// The product's description, read from the resource "ProductInfo".
/// </summary>
public class ProductInfo
{
    /// <summary>
    /// The running product.
    /// </summary>
    public static ProductInfo current = XmlResource.Load<ProductInfo>("ProductInfo", "product");

    /// <summary>
    /// Version of this build, compared with the versions CS2N offers for download.
    /// </summary>
    public string version;

    /// <summary>
    /// The product's content name on CS2N.
    /// </summary>
    public string CS2Ncontentname;

    /// <summary>
    /// Resource path of the badge file.
    /// </summary>
    public string badgestore;

    /// <summary>
    /// Folder of the media PDFs, beside the data folder.
    /// </summary>
    public string documentbase;
}
