// Stand-in for Umbraco's published cache (Umbraco.Cms.Infrastructure 13, not served): a published
// snapshot whose Content, Media and Members caches hold the content types added to them, each with
// its property types, and answer GetContentType(alias) from them. Every other member throws
// NotSupportedException.
using System.Diagnostics.CodeAnalysis;
using System.Xml.XPath;
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Cache;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Cms.Core.PublishedCache;
using Umbraco.Cms.Core.Xml;

namespace Umbraco.Cms.Infrastructure.PublishedCache;

#pragma warning disable CS0618, CS0672 // Core 13 marks its XPath members and this base constructor obsolete.

public class PublishedContentTypeSnapshot : IPublishedSnapshotAccessor, IPublishedSnapshot
{
    /// <summary>
    /// This collection is empty, unlike the one Umbraco builds from its registered value
    /// converters.
    /// </summary>
    private static readonly PropertyValueConverterCollection Converters = new(() => []);
    private static readonly IPublishedModelFactory ModelFactory = new NoopPublishedModelFactory();
    private static readonly IPublishedContentTypeFactory DataTypes = new LabelDataTypes();

    private readonly PublishedContentTypeCache _content = new(), _media = new(), _members = new();

    // Adds a content type, with a property type for each alias, to the cache of the item type.
    public IPublishedContentType Add(PublishedItemType itemType, string alias, params string[] propertyAliases)
    {
        PublishedContentTypeCache cache = itemType switch
        {
            PublishedItemType.Content => _content,
            PublishedItemType.Media => _media,
            PublishedItemType.Member => _members,
            _ => throw new ArgumentOutOfRangeException(nameof(itemType), itemType, "No published cache holds content types of this item type."),
        };
        var contentType = new PublishedContentType(Guid.NewGuid(), 0, alias, itemType, [],
            propertyAliases.Select(a => new PublishedPropertyType(a, 0, true, ContentVariation.Nothing, Converters, ModelFactory, DataTypes)),
            ContentVariation.Nothing, false);
        cache.ContentTypes[alias] = contentType;
        return contentType;
    }

    public bool TryGetPublishedSnapshot([NotNullWhen(true)] out IPublishedSnapshot? publishedSnapshot)
    {
        publishedSnapshot = this;
        return true;
    }

    public IPublishedContentCache Content => _content;

    public IPublishedMediaCache Media => _media;

    public IPublishedMemberCache Members => _members;

    public IDomainCache Domains => throw new NotSupportedException();

    public IAppCache SnapshotCache => throw new NotSupportedException();

    public IAppCache ElementsCache => throw new NotSupportedException();

    public IDisposable ForcedPreview(bool preview, Action<bool>? callback = null) => throw new NotSupportedException();

    public void Dispose()
    {
    }

    // Core's property type asks for its data type when it is made: each of these is a plain label.
    private sealed class LabelDataTypes : IPublishedContentTypeFactory
    {
        /// <summary>
        /// Every id gives a Label data type with null configuration, whereas Umbraco's factory
        /// returns the data type stored under that id.
        /// </summary>
        public PublishedDataType GetDataType(int id) => new(id, Constants.PropertyEditors.Aliases.Label, new Lazy<object?>(() => null));

        public IPublishedContentType CreateContentType(IContentTypeComposition contentType) => throw new NotSupportedException();

        public IPublishedPropertyType CreatePropertyType(IPublishedContentType contentType, IPropertyType propertyType) => throw new NotSupportedException();

        public IPublishedPropertyType CreatePropertyType(IPublishedContentType contentType, string propertyTypeAlias, int dataTypeId, ContentVariation variations = ContentVariation.Nothing) => throw new NotSupportedException();

        public IPublishedPropertyType CreateCorePropertyType(IPublishedContentType contentType, string propertyTypeAlias, int dataTypeId, ContentVariation variations = ContentVariation.Nothing) => throw new NotSupportedException();

        public void NotifyDataTypeChanges(params int[] ids) => throw new NotSupportedException();
    }
}

public class PublishedContentTypeCache : PublishedCacheBase, IPublishedContentCache, IPublishedMediaCache, IPublishedMemberCache
{
    public PublishedContentTypeCache()
        : base(new ThreadCultureVariationContextAccessor())
    {
    }

    // Keyed case-insensitively, as Umbraco's aliases are.
    internal Dictionary<string, IPublishedContentType> ContentTypes { get; } = new(StringComparer.OrdinalIgnoreCase);

    public override IPublishedContentType? GetContentType(string alias) => ContentTypes.GetValueOrDefault(alias);

    public override IPublishedContentType GetContentType(int id) => throw new NotSupportedException();

    public override IPublishedContentType GetContentType(Guid key) => throw new NotSupportedException();

    public override IPublishedContent GetById(bool preview, int contentId) => throw new NotSupportedException();

    public override IPublishedContent GetById(bool preview, Guid contentId) => throw new NotSupportedException();

    public override IPublishedContent GetById(bool preview, Udi contentId) => throw new NotSupportedException();

    public override bool HasById(bool preview, int contentId) => throw new NotSupportedException();

    public override IEnumerable<IPublishedContent> GetAtRoot(bool preview, string? culture = null) => throw new NotSupportedException();

    public override IPublishedContent GetSingleByXPath(bool preview, string xpath, params XPathVariable[] vars) => throw new NotSupportedException();

    public override IPublishedContent GetSingleByXPath(bool preview, XPathExpression xpath, params XPathVariable[] vars) => throw new NotSupportedException();

    public override IEnumerable<IPublishedContent> GetByXPath(bool preview, string xpath, params XPathVariable[] vars) => throw new NotSupportedException();

    public override IEnumerable<IPublishedContent> GetByXPath(bool preview, XPathExpression xpath, params XPathVariable[] vars) => throw new NotSupportedException();

    public override XPathNavigator CreateNavigator(bool preview) => throw new NotSupportedException();

    public override XPathNavigator CreateNodeNavigator(int id, bool preview) => throw new NotSupportedException();

    public override bool HasContent(bool preview) => throw new NotSupportedException();

    public override IEnumerable<IPublishedContent> GetByContentType(IPublishedContentType contentType) => throw new NotSupportedException();

    public IPublishedContent GetByRoute(bool preview, string route, bool? hideTopLevelNode = null, string? culture = null) => throw new NotSupportedException();

    public IPublishedContent GetByRoute(string route, bool? hideTopLevelNode = null, string? culture = null) => throw new NotSupportedException();

    public string GetRouteById(bool preview, int contentId, string? culture = null) => throw new NotSupportedException();

    public string GetRouteById(int contentId, string? culture = null) => throw new NotSupportedException();

    public IPublishedContent Get(IMember member) => throw new NotSupportedException();
}
