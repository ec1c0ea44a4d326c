// Umbraco's part, which its web host and published cache do on a site, done here with Core 13's
// own classes: the model factory gets the model classes as Umbraco's type loader finds them, and a
// published item carries its content type and the values that the value converters hand out.
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Models.Blocks;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PublishedCache.Internal;
using Umbraco.Cms.Web.Common.PublishedModels;

public static class UmbracoHost
{
    // The model classes of the models assembly, as Umbraco's type loader finds them.
    public static IEnumerable<Type> ModelTypes => typeof(HomePage).Assembly.GetTypes()
        .Where(t => typeof(PublishedElementModel).IsAssignableFrom(t) || typeof(PublishedContentModel).IsAssignableFrom(t));

    public static IPublishedModelFactory CreateModelFactory() => new PublishedModelFactory(ModelTypes, new NoopPublishedValueFallback());

    // A value of null is a property that has no value.
    public static IPublishedContent Item(string alias, PublishedItemType itemType, params (string Alias, object? Value)[] values)
    {
        var contentType = new PublishedContentType(Guid.NewGuid(), 0, alias, itemType, [], [], ContentVariation.Nothing, itemType == PublishedItemType.Element);
        return new InternalPublishedContent(contentType)
        {
            Key = Guid.NewGuid(),
            Name = alias,
            Properties = values.Select(v => new InternalPublishedProperty { Alias = v.Alias, SolidValue = v.Value, SolidHasValue = v.Value is not null }).ToArray(),
        };
    }

    // A block list as the block list value converter hands it out: elements the factory made into models.
    public static BlockListModel BlockList(params IPublishedElement[] elements)
        => new(elements.Select(e => new BlockListItem(new GuidUdi(Constants.UdiEntityType.Element, e.Key), e, null!, null!)).ToList());
}
