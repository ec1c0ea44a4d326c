// The start: Umbraco's model factory turns published items into the site's models, and the models
// read their values.
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PropertyEditors.ValueConverters;
using Umbraco.Cms.Core.Strings;
using Umbraco.Cms.Web.Common.PublishedModels;

// Every model below comes from this one factory, which picks the model class by the alias of the
// item it is given.
IPublishedModelFactory factory = UmbracoHost.CreateModelFactory();

// CreateModel returns an IPublishedElement, and the cast throws if the alias gives another model.
// Each value is an (alias, value) pair.
var page = (TextContentPage)factory.CreateModel(UmbracoHost.Item(TextContentPage.ModelTypeAlias, PublishedItemType.Content,
    ("linkLabel", "About us"), ("labelStyle", "dark-on-light"), ("showInNavigation", true),
    ("richContent", new HtmlEncodedString("<p>Who we are.</p>"))));
Console.WriteLine($"Page: {page.LinkLabel}, label style {page.LabelStyle}, in navigation: {page.ShowInNavigation}, content {page.RichContent}");

// Kept as IPublishedElement, since it is used only as the content of a block in the list below.
IPublishedElement weekly = factory.CreateModel(UmbracoHost.Item(WeeklyEvent.ModelTypeAlias, PublishedItemType.Element,
    ("eventTitle", "Choir practice"), ("eventTime", new DateTime(2026, 12, 16, 19, 30, 0)), ("daysOfTheWeek", new[] { "Wednesday" })));
var events = (SingleEvents)factory.CreateModel(UmbracoHost.Item(SingleEvents.ModelTypeAlias, PublishedItemType.Element,
    ("eventList", UmbracoHost.BlockList(weekly))));
// OfType skips any block whose content is not a WeeklyEvent, so other event kinds in the list are
// left out here.
foreach (WeeklyEvent e in events.EventList.Select(block => block.Content).OfType<WeeklyEvent>())
{
    Console.WriteLine($"Event: {e.EventTitle} at {e.EventTime:yyyy-MM-dd HH:mm}, every {string.Join(", ", e.DaysOfTheWeek)}");
}

var image = (Image)factory.CreateModel(UmbracoHost.Item(Image.ModelTypeAlias, PublishedItemType.Media,
    ("umbracoWidth", 1920), ("umbracoHeight", 1080), ("umbracoFile", new ImageCropperValue { Src = "/media/harbour.jpg" })));
// UmbracoFile may be null, hence the ?., which prints an empty file name instead of throwing.
Console.WriteLine($"Image: {image.UmbracoWidth} x {image.UmbracoHeight}, file {image.UmbracoFile?.Src}");
