// Stand-in for Umbraco's PublishedModelUtility (Umbraco.Cms.Infrastructure 13, not served):
// finds a model's content type in the published snapshot, and a property type through its
// [ImplementPropertyType] alias.
using System.Linq.Expressions;
using System.Reflection;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PublishedCache;
using Umbraco.Extensions;

namespace Umbraco.Cms.Infrastructure.ModelsBuilder;

public static class PublishedModelUtility
{
    public static IPublishedContentType? GetModelContentType(IPublishedSnapshotAccessor publishedSnapshotAccessor, PublishedItemType itemType, string alias)
    {
        IPublishedSnapshot snapshot = publishedSnapshotAccessor.GetRequiredPublishedSnapshot();
        return itemType switch
        {
            PublishedItemType.Content => snapshot.Content?.GetContentType(alias),
            PublishedItemType.Media => snapshot.Media?.GetContentType(alias),
            PublishedItemType.Member => snapshot.Members?.GetContentType(alias),
            _ => throw new ArgumentOutOfRangeException(nameof(itemType), itemType, "No published cache holds content types of this item type."),
        };
    }

    public static IPublishedPropertyType? GetModelPropertyType<TModel, TValue>(IPublishedContentType contentType, Expression<Func<TModel, TValue>> selector)
    {
        // Umbraco throws ArgumentException for a selector that is not a member access, while this
        // stub throws InvalidOperationException.
        if (selector.Body is not MemberExpression { Member: PropertyInfo property })
        {
            throw new InvalidOperationException($"The selector '{selector}' does not name a property of {typeof(TModel).Name}.");
        }

        ImplementPropertyTypeAttribute attribute = property.GetCustomAttribute<ImplementPropertyTypeAttribute>()
            ?? throw new InvalidOperationException($"The property {typeof(TModel).Name}.{property.Name} has no [ImplementPropertyType] attribute.");
        return contentType.GetPropertyType(attribute.Alias);
    }
}
