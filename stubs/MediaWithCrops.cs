// Stand-in for Umbraco's MediaWithCrops (Umbraco.Cms.Infrastructure 13, not served):
// a picked media item together with its local crops.
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PropertyEditors.ValueConverters;

namespace Umbraco.Cms.Core.Models;

public class MediaWithCrops : PublishedContentWrapped
{
    public MediaWithCrops(IPublishedContent content, IPublishedValueFallback publishedValueFallback, ImageCropperValue localCrops)
        : base(content, publishedValueFallback)
        => LocalCrops = localCrops;

    public IPublishedContent Content => Unwrap();

    public ImageCropperValue LocalCrops { get; }
}
