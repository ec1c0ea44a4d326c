/*
 * Checks the static metadata methods each model carries. GetModelContentType must find the content
 * type in the published cache of the model's own item type. GetModelPropertyType must find a
 * property type through the alias declared on the model property. PublishedContentTypeSnapshot
 * serves as both the snapshot accessor and the snapshot, and its Add fills one of its caches with
 * a content type holding the listed property aliases.
 */
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PublishedCache;
using Umbraco.Cms.Infrastructure.PublishedCache;
using Umbraco.Cms.Web.Common.PublishedModels;
using Xunit;
using Image = Umbraco.Cms.Web.Common.PublishedModels.Image;
using Member = Umbraco.Cms.Web.Common.PublishedModels.Member;

namespace PublishedModels.Tests;

public class ModelMetadataTests
{
    [Fact]
    public void Each_model_takes_its_content_type_from_the_cache_of_its_item_type_only()
    {
        foreach (Type model in UmbracoHost.ModelTypes)
        {
            var alias = (string)model.GetField("ModelTypeAlias")!.GetValue(null)!;
            // The expected item type comes from the class name. Member gives Member. File, Folder,
            // Image and any name starting with UmbracoMedia, such as UmbracoMediaVideo, give
            // Media. All others, elements included, give Content.
            PublishedItemType itemType = model == typeof(Member) ? PublishedItemType.Member
                : model.Name is "File" or "Folder" or "Image" || model.Name.StartsWith("UmbracoMedia") ? PublishedItemType.Media
                : PublishedItemType.Content;
            // A new snapshot per model, so types added for one alias never answer for another.
            var snapshot = new PublishedContentTypeSnapshot();
            // The same alias goes into all three caches, each getting its own content type
            // instance, so only reference identity tells which cache answered.
            Dictionary<PublishedItemType, IPublishedContentType> types = new[] { PublishedItemType.Content, PublishedItemType.Media, PublishedItemType.Member }
                .ToDictionary(t => t, t => snapshot.Add(t, alias));

            // Selects the overload that takes only an IPublishedSnapshotAccessor and calls it
            // statically. The snapshot works as the accessor because TryGetPublishedSnapshot hands
            // back itself.
            object? found = model.GetMethod("GetModelContentType", [typeof(IPublishedSnapshotAccessor)])!.Invoke(null, [snapshot]);

            // ReferenceEquals inside Assert.True lets the failure message name the model and the
            // cache it should have used.
            Assert.True(ReferenceEquals(types[itemType], found), $"{model.Name} did not take its content type from the {itemType} cache.");
        }
    }

    [Fact]
    public void Models_of_each_file_style_find_their_property_types()
    {
        var snapshot = new PublishedContentTypeSnapshot();
        // Element models such as WeeklyEvent go into the Content cache, the one the first test
        // expects them to read. Each content type holds only the aliases listed.
        snapshot.Add(PublishedItemType.Content, WeeklyEvent.ModelTypeAlias, "eventTitle", "eventTime");
        snapshot.Add(PublishedItemType.Content, RepeatingEvents.ModelTypeAlias, "eventIDString", "eventList");
        snapshot.Add(PublishedItemType.Content, GridBlock.ModelTypeAlias, "headline", "tagline");
        snapshot.Add(PublishedItemType.Media, Image.ModelTypeAlias, "umbracoWidth", "umbracoHeight");
        snapshot.Add(PublishedItemType.Member, Member.ModelTypeAlias, "umbracoMemberComments", "umbracoMemberPasswordRetrievalQuestion");
        snapshot.Add(PublishedItemType.Content, TextContentPage.ModelTypeAlias, "richContent", "linkLabel");
        snapshot.Add(PublishedItemType.Content, Home.ModelTypeAlias, "pageTitle", "openGraphTitle");

        Assert.Equal("eventTitle", WeeklyEvent.GetModelPropertyType(snapshot, m => m.EventTitle).Alias);
        // The model property EventIdstring is found through the alias eventIDString, so the lookup
        // goes by the property's [ImplementPropertyType] alias, not by its name.
        Assert.Equal("eventIDString", RepeatingEvents.GetModelPropertyType(snapshot, m => m.EventIdstring).Alias);
        Assert.Equal("headline", GridBlock.GetModelPropertyType(snapshot, m => m.Headline).Alias);
        // umbracoHeight is the second alias added, so the lookup must pick the named property
        // type, not just the first one.
        Assert.Equal("umbracoHeight", Image.GetModelPropertyType(snapshot, m => m.UmbracoHeight).Alias);
        Assert.Equal("umbracoMemberPasswordRetrievalQuestion", Member.GetModelPropertyType(snapshot, m => m.UmbracoMemberPasswordRetrievalQuestion).Alias);
        Assert.Equal("linkLabel", TextContentPage.GetModelPropertyType(snapshot, m => m.LinkLabel).Alias);
        Assert.Equal("openGraphTitle", Home.GetModelPropertyType(snapshot, m => m.OpenGraphTitle).Alias);
    }
}
