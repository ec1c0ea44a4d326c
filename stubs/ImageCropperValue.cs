// Stand-in for Umbraco's ImageCropperValue (Umbraco.Cms.Infrastructure 13, not served):
// the stored value of an image's file.
namespace Umbraco.Cms.Core.PropertyEditors.ValueConverters;

public class ImageCropperValue
{
    public string? Src { get; set; }
}
