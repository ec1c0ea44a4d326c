/*
 * Checks that the model factory turns each published item into the model class for its alias, and
 * that every model property returns the value stored under its alias. Each test builds items with
 * UmbracoHost.Item from alias and value pairs and passes them through the shared factory by way of
 * the Model, Element and Content helpers. It then reads the properties back. Strings, numbers and
 * dates are compared by value. Pickers, blocks and media are compared with Assert.Same, so the
 * instance put in must be the one that comes out.
 */
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PropertyEditors.ValueConverters;
using Umbraco.Cms.Core.Strings;
using Umbraco.Cms.Web.Common.PublishedModels;
using Umbraco.Community.Contentment.DataEditors;
using Xunit;
using File = Umbraco.Cms.Web.Common.PublishedModels.File;
using Folder = Umbraco.Cms.Web.Common.PublishedModels.Folder;
using Member = Umbraco.Cms.Web.Common.PublishedModels.Member;

namespace PublishedModels.Tests;

public class ModelJobsTests
{
    /// <summary>
    /// Built once for the class, and every helper below creates its models through this one
    /// factory.
    /// </summary>
    private static readonly IPublishedModelFactory Factory = UmbracoHost.CreateModelFactory();
    /// <summary>
    /// Handed to MediaWithCrops and to the static composition getters, the two places below that
    /// need a fallback argument.
    /// </summary>
    private static readonly IPublishedValueFallback Fallback = new NoopPublishedValueFallback();
    /// <summary>
    /// A fixed instant, so event times compare exactly. End times are derived from it:
    /// Noon.AddHours(5) is 17:00 the same day.
    /// </summary>
    private static readonly DateTime Noon = new(2026, 12, 14, 12, 0, 0);

    /// <summary>
    /// The cast to T is part of the check. If the factory returns another model for the alias, the
    /// cast throws InvalidCastException and the test fails.
    /// </summary>
    private static T Model<T>(string alias, PublishedItemType itemType, params (string, object?)[] values)
        => (T)Factory.CreateModel(UmbracoHost.Item(alias, itemType, values));

    /// <summary>
    /// Block and settings models are built as Element items.
    /// </summary>
    private static T Element<T>(string alias, params (string, object?)[] values) => Model<T>(alias, PublishedItemType.Element, values);

    /// <summary>
    /// Pages are built as Content items.
    /// </summary>
    private static T Content<T>(string alias, params (string, object?)[] values) => Model<T>(alias, PublishedItemType.Content, values);

    /// <summary>
    /// Builds an Image media item whose umbracoFile holds src, then wraps it with a crop value of
    /// the same src. Each call gives a new object, and tests pass that one instance into several
    /// items and check it with Assert.Same.
    /// </summary>
    private static MediaWithCrops Picked(string src)
        => new(Model<Image>(Image.ModelTypeAlias, PublishedItemType.Media, ("umbracoFile", new ImageCropperValue { Src = src })), Fallback, new ImageCropperValue { Src = src });

    [Fact]
    public void The_factory_gives_each_model_for_content_of_its_alias()
    {
        Type[] models = UmbracoHost.ModelTypes.ToArray();

        // Fixes the number of model types, so adding or removing a model means updating 31.
        Assert.Equal(31, models.Length);
        foreach (Type model in models)
        {
            // ModelTypeAlias is a static field, hence GetValue(null). The null-forgiving operators
            // make a model without that field fail the test with a NullReferenceException.
            var alias = (string)model.GetField("ModelTypeAlias")!.GetValue(null)!;
            // Every alias is built as a Content item, even for media, members and elements, so the
            // class chosen here depends on the alias, not on the item type.
            Assert.IsType(model, Factory.CreateModel(UmbracoHost.Item(alias, PublishedItemType.Content)));
        }
        // LinkItem is checked separately, by the literal alias "link", which is the same alias the
        // side bar test uses for its link blocks.
        Assert.IsType<LinkItem>(Factory.CreateModel(UmbracoHost.Item("link", PublishedItemType.Element)));
    }

    [Fact]
    public void Pages_read_their_values()
    {
        IPublishedContent about = UmbracoHost.Item(TextContentPage.ModelTypeAlias, PublishedItemType.Content);
        // sliderImages is stored as one newline-separated string and read back as that same
        // string, unsplit.
        var home = Content<HomePage>(HomePage.ModelTypeAlias, ("mainNavigationSelector", new[] { about }),
            ("sliderImages", "/media/a.jpg\n/media/b.jpg"), ("slidertTest", new[] { new DataListItem { Name = "First", Value = "1" } }));
        // Assert.Single fails unless the picker holds exactly one item, and it returns that item.
        // Assert.Same then requires it to be the very instance stored.
        Assert.Same(about, Assert.Single(home.MainNavigationSelector!));
        Assert.Equal("/media/a.jpg\n/media/b.jpg", home.SliderImages);
        Assert.Equal("1", Assert.Single(home.SlidertTest!).Value);

        MediaWithCrops tab = Picked("/media/tab.png");
        var text = Content<TextContentPage>(TextContentPage.ModelTypeAlias, ("richContent", new HtmlEncodedString("<p>Hi</p>")),
            ("labelStyle", "dark"), ("linkImage", tab), ("linkLabel", "About"), ("showInNavigation", true), ("showLinkImage", true));
        // RichContent may be null, hence the ?.; a null would fail against the expected markup.
        Assert.Equal("<p>Hi</p>", text.RichContent?.ToHtmlString());
        // Comparing tuples checks four properties in one assertion, and a mismatch shows both
        // whole tuples.
        Assert.Equal(("dark", "About", true, true), (text.LabelStyle, text.LinkLabel, text.ShowInNavigation, text.ShowLinkImage));
        Assert.Same(tab, text.LinkImage);

        // MensaPresentorPage reads the same five menu values as TextContentPage. showLinkImage is
        // false here and true above, so both bool states are covered.
        var mensa = Content<MensaPresentorPage>(MensaPresentorPage.ModelTypeAlias, ("labelStyle", "light"), ("linkImage", tab),
            ("linkLabel", "Mensa"), ("showInNavigation", true), ("showLinkImage", false));
        Assert.Equal(("light", "Mensa", true, false), (mensa.LabelStyle, mensa.LinkLabel, mensa.ShowInNavigation, mensa.ShowLinkImage));
        Assert.Same(tab, mensa.LinkImage);

        Assert.True(Content<CategoryPage>(CategoryPage.ModelTypeAlias, ("showInNavigation", true)).ShowInNavigation);

        var news = Element<NewsElement>(NewsElement.ModelTypeAlias, ("newsTitle", "Opening"));
        var side = Element<SideBarElement>(SideBarElement.ModelTypeAlias, ("header", "Links"));
        var ogImage = Model<Image>(Image.ModelTypeAlias, PublishedItemType.Media);
        // Each block list wraps one element, and the assertions below require its single block's
        // Content to be that same element.
        var site = Content<Home>(Home.ModelTypeAlias, ("contentBody", UmbracoHost.BlockList(news)), ("sidebar", UmbracoHost.BlockList(side)),
            ("headCode", "<meta name=\"x\">"), ("navigationBox", new HtmlEncodedString("<ul></ul>")), ("pageTitle", "Welcome"),
            ("openGraphImage", ogImage), ("openGraphTitle", "Our site"));
        Assert.Same(news, Assert.Single(site.ContentBody).Content);
        Assert.Same(side, Assert.Single(site.Sidebar).Content);
        // NavigationBox is read through ToHtmlString without ?., so a null value would throw
        // rather than fail the comparison.
        Assert.Equal(("<meta name=\"x\">", "<ul></ul>", "Welcome"), (site.HeadCode, site.NavigationBox.ToHtmlString(), site.PageTitle));
        Assert.Equal(("Our site", ogImage), (site.OpenGraphTitle, site.OpenGraphImage));

        // Page shares pageTitle and the Open Graph values with Home, but reads its body from
        // pageBody.
        var page = Content<Page>(Page.ModelTypeAlias, ("pageBody", new HtmlEncodedString("<p>Body</p>")), ("pageTitle", "Contact"),
            ("openGraphImage", ogImage), ("openGraphTitle", "Contact us"));
        Assert.Equal(("<p>Body</p>", "Contact"), (page.PageBody.ToHtmlString(), page.PageTitle));
        Assert.Equal(("Contact us", ogImage), (page.OpenGraphTitle, page.OpenGraphImage));
    }

    [Fact]
    public void Composition_getters_read_the_shared_values_of_composing_content_and_settings_read_their_own()
    {
        MediaWithCrops tab = Picked("/media/tab.png");
        var mensa = Content<MensaPresentorPage>(MensaPresentorPage.ModelTypeAlias, ("labelStyle", "light"), ("linkImage", tab),
            ("linkLabel", "Mensa"), ("showInNavigation", true), ("showLinkImage", true));
        // The static getters take the page model itself and read the values stored on it, so a
        // page can stand in for the composition whose getter is called.
        Assert.Equal("light", ContentPageMenuSettings.GetLabelStyle(mensa, Fallback));
        Assert.Equal("Mensa", ContentPageMenuSettings.GetLinkLabel(mensa, Fallback));
        Assert.Same(tab, ContentPageMenuSettings.GetLinkImage(mensa, Fallback));
        // Both bools are true on mensa, so the && passes only if each getter reads true.
        Assert.True(ContentPageMenuSettings.GetShowInNavigation(mensa, Fallback) && ContentPageMenuSettings.GetShowLinkImage(mensa, Fallback));
        Assert.True(CategoryPageSettings.GetShowInNavigation(Content<CategoryPage>(CategoryPage.ModelTypeAlias, ("showInNavigation", true)), Fallback));
        IPublishedContent ogImage = Model<Image>(Image.ModelTypeAlias, PublishedItemType.Media);
        var page = Content<Page>(Page.ModelTypeAlias, ("openGraphTitle", "Contact us"), ("openGraphImage", ogImage));
        // Page exposes the Open Graph values, so OpenGraph's static getters read them straight
        // from page.
        Assert.Equal("Contact us", OpenGraph.GetOpenGraphTitle(page, Fallback));
        Assert.Same(ogImage, OpenGraph.GetOpenGraphImage(page, Fallback));

        // The settings types are built as elements of their own alias and read their own values,
        // apart from any page.
        var menu = Element<ContentPageMenuSettings>(ContentPageMenuSettings.ModelTypeAlias, ("labelStyle", "dark"), ("linkImage", tab),
            ("linkLabel", "Menu"), ("showInNavigation", true), ("showLinkImage", true));
        Assert.Equal(("dark", "Menu", true, true), (menu.LabelStyle, menu.LinkLabel, menu.ShowInNavigation, menu.ShowLinkImage));
        Assert.Same(tab, menu.LinkImage);
        Assert.True(Element<CategoryPageSettings>(CategoryPageSettings.ModelTypeAlias, ("showInNavigation", true)).ShowInNavigation);
        // OpenGraph itself is built here as a Content item with its own values.
        var og = Content<OpenGraph>(OpenGraph.ModelTypeAlias, ("openGraphTitle", "Own"), ("openGraphImage", ogImage));
        Assert.Equal(("Own", ogImage), (og.OpenGraphTitle, og.OpenGraphImage));
    }

    [Fact]
    public void Blocks_read_their_values()
    {
        MediaWithCrops background = Picked("/media/bg.jpg");
        var link = new Link { Name = "More", Url = "/more" };
        // The hyperlink value is a Link object and must come back as the same instance.
        // pseudoImage is a bool among the strings.
        var grid = Element<GridBlock>(GridBlock.ModelTypeAlias, ("backgroundColor", "#fff"), ("backgroundImage", background),
            ("cssClass", "wide"), ("cssId", "top"), ("gradient", "dark"), ("headline", "Hello"), ("hyperlink", link),
            ("linkText", "Read more"), ("pseudoImage", true), ("tagline", "News"));
        Assert.Equal(("#fff", "wide", "top", "dark"), (grid.BackgroundColor, grid.CssClass, grid.CssId, grid.Gradient));
        Assert.Equal(("Hello", "Read more", true, "News"), (grid.Headline, grid.LinkText, grid.PseudoImage, grid.Tagline));
        Assert.Same(background, grid.BackgroundImage);
        Assert.Same(link, grid.Hyperlink);

        // Each demo block reads one value. The rich text block's value may be null, hence the !,
        // which would turn a null into a NullReferenceException.
        Assert.Equal("Headline", Element<UmbBlockGridDemoHeadlineBlock>(UmbBlockGridDemoHeadlineBlock.ModelTypeAlias, ("headline", "Headline")).Headline);
        Assert.Same(background, Element<UmbBlockGridDemoImageBlock>(UmbBlockGridDemoImageBlock.ModelTypeAlias, ("image", background)).Image);
        Assert.Equal("<h2>Hi</h2>", Element<UmbBlockGridDemoRichTextBlock>(UmbBlockGridDemoRichTextBlock.ModelTypeAlias,
            ("richText", new HtmlEncodedString("<h2>Hi</h2>"))).RichText!.ToHtmlString());
        // The two-column layout block is only checked for its type, with no values given.
        Assert.IsType<UmbBlockGridDemoTwoColumnLayoutBlock>(Factory.CreateModel(UmbracoHost.Item(UmbBlockGridDemoTwoColumnLayoutBlock.ModelTypeAlias, PublishedItemType.Element)));

        var news = Element<NewsElement>(NewsElement.ModelTypeAlias, ("newsTitle", "Opening"), ("newsBody", new HtmlEncodedString("<p>Today</p>")));
        Assert.Equal(("Opening", "<p>Today</p>"), (news.NewsTitle, news.NewsBody.ToHtmlString()));

        // Both link blocks use the literal alias "link". The value stored under linkURL is
        // expected back from LinkUrl.
        var sideBar = Element<SideBarElement>(SideBarElement.ModelTypeAlias, ("header", "Links"), ("linkList", UmbracoHost.BlockList(
            Element<LinkItem>("link", ("linkText", "Town hall"), ("linkURL", "https://example.org/hall")),
            Element<LinkItem>("link", ("linkText", "Library"), ("linkURL", "/library")))));
        Assert.Equal("Links", sideBar.Header);
        // Assert.Equal over the sequence compares element by element, so the blocks must come back
        // in the order given.
        Assert.Equal(["Town hall: https://example.org/hall", "Library: /library"],
            sideBar.LinkList.Select(b => b.Content).Cast<LinkItem>().Select(l => $"{l.LinkText}: {l.LinkUrl}"));

        var custom = Element<CustomSideBarElement>(CustomSideBarElement.ModelTypeAlias, ("customBoxTitle", "Hours"), ("textBox", new HtmlEncodedString("<p>9-5</p>")));
        Assert.Equal(("Hours", "<p>9-5</p>"), (custom.CustomBoxTitle, custom.TextBox.ToHtmlString()));
    }

    [Fact]
    public void Events_and_event_lists_read_their_values()
    {
        // Each end time is the start plus a fixed number of hours, so swapping start and end would
        // fail the assertion.
        var single = Element<SingleEvent>(SingleEvent.ModelTypeAlias, ("allDay", true), ("eventLink", "/fair"), ("eventTime", Noon),
            ("eventTimeEnd", Noon.AddHours(5)), ("eventTitle", "Fair"), ("keywords", "market"), ("townName", "Kiel"));
        Assert.Equal((true, "/fair", Noon, Noon.AddHours(5)), (single.AllDay, single.EventLink, single.EventTime, single.EventTimeEnd));
        Assert.Equal(("Fair", "market", "Kiel"), (single.EventTitle, single.Keywords, single.TownName));

        var weekly = Element<WeeklyEvent>(WeeklyEvent.ModelTypeAlias, ("allDay", false), ("daysOfTheWeek", new[] { "Monday", "Thursday" }),
            ("eventLink", "/choir"), ("eventTime", Noon), ("eventTimeEnd", Noon.AddHours(2)), ("eventTitle", "Choir"),
            ("keywords", "music"), ("townName", "Eutin"), ("whichWeekofMonth", 2));
        Assert.Equal(["Monday", "Thursday"], weekly.DaysOfTheWeek);
        // whichWeekofMonth is given as the int 2 and compared as an int.
        Assert.Equal((false, "/choir", Noon, Noon.AddHours(2), 2), (weekly.AllDay, weekly.EventLink, weekly.EventTime, weekly.EventTimeEnd, weekly.WhichWeekofMonth));
        Assert.Equal(("Choir", "music", "Eutin"), (weekly.EventTitle, weekly.Keywords, weekly.TownName));

        var custom = Element<CustomEvent>(CustomEvent.ModelTypeAlias, ("dayOfWeek", new[] { "Sunday" }), ("eventHeading", "Service"),
            ("eventListing", new HtmlEncodedString("<p>10:00</p>")));
        Assert.Equal(["Sunday"], custom.DayOfWeek);
        Assert.Equal(("Service", "<p>10:00</p>"), (custom.EventHeading, custom.EventListing.ToHtmlString()));

        // The value stored under eventIDString is read as EventIdstring. richTextBox is a plain
        // string here, not an HtmlEncodedString, and is compared as a string.
        var singles = Element<SingleEvents>(SingleEvents.ModelTypeAlias, ("eventIDString", "fair-2026"), ("eventList", UmbracoHost.BlockList(single)), ("richTextBox", "<p>All fairs</p>"));
        Assert.Equal(("fair-2026", "<p>All fairs</p>"), (singles.EventIdstring, singles.RichTextBox));
        Assert.Same(single, Assert.Single(singles.EventList).Content);
        var repeating = Element<RepeatingEvents>(RepeatingEvents.ModelTypeAlias, ("eventIDString", "weekly"), ("eventList", UmbracoHost.BlockList(weekly, custom)), ("richTextBox", "<p>Every week</p>"));
        Assert.Equal(("weekly", "<p>Every week</p>"), (repeating.EventIdstring, repeating.RichTextBox));
        // The repeating list mixes a WeeklyEvent and a CustomEvent, and the comparison needs both
        // in that order.
        Assert.Equal([weekly, custom], repeating.EventList.Select(b => b.Content));
    }

    [Fact]
    public void Media_read_their_values()
    {
        // Read through dynamic so one loop covers all five media types. Model<IPublishedContent>
        // casts only to the interface, so the loop does not check which class each alias gives.
        foreach (string alias in new[] { File.ModelTypeAlias, UmbracoMediaArticle.ModelTypeAlias,
            UmbracoMediaAudio.ModelTypeAlias, UmbracoMediaVectorGraphics.ModelTypeAlias, UmbracoMediaVideo.ModelTypeAlias })
        {
            dynamic file = Model<IPublishedContent>(alias, PublishedItemType.Media, ("umbracoBytes", 2048L), ("umbracoExtension", "pdf"), ("umbracoFile", "/media/x.pdf"));
            // The casts give the dynamic values the tuple's static types, so they compare against
            // the expected tuple.
            Assert.Equal((2048L, "pdf", "/media/x.pdf"), ((long)file.UmbracoBytes, (string)file.UmbracoExtension, (string)file.UmbracoFile));
        }
        // Folder is only checked for its type.
        Assert.IsType<Folder>(Factory.CreateModel(UmbracoHost.Item(Folder.ModelTypeAlias, PublishedItemType.Media)));

        // On Image, umbracoFile is an ImageCropperValue rather than a path string, so its Src is
        // read. Width and height are ints and bytes is a long.
        var image = Model<Image>(Image.ModelTypeAlias, PublishedItemType.Media, ("umbracoBytes", 512000L), ("umbracoExtension", "jpg"),
            ("umbracoFile", new ImageCropperValue { Src = "/media/harbour.jpg" }), ("umbracoHeight", 1080), ("umbracoWidth", 1920));
        Assert.Equal((512000L, "jpg", "/media/harbour.jpg", 1080, 1920), (image.UmbracoBytes, image.UmbracoExtension, image.UmbracoFile!.Src, image.UmbracoHeight, image.UmbracoWidth));
    }

    [Fact]
    public void Members_read_their_values()
    {
        var member = Model<Member>(Member.ModelTypeAlias, PublishedItemType.Member, ("umbracoMemberComments", "Board member"),
            ("umbracoMemberPasswordRetrievalAnswer", "Harbour Street"), ("umbracoMemberPasswordRetrievalQuestion", "First street you lived on?"));
        Assert.Equal(("Board member", "Harbour Street", "First street you lived on?"),
            (member.UmbracoMemberComments, member.UmbracoMemberPasswordRetrievalAnswer, member.UmbracoMemberPasswordRetrievalQuestion));
    }

    [Fact]
    public void A_property_with_no_value_an_empty_one_or_none_gives_the_default_of_its_type()
    {
        // Three ways to leave a value unset: width is null, height is an empty string and file is
        // null, while bytes and extension are not given at all. Each gives its type's default: 0
        // for the ints, 0L for the long, and null for the file and the extension.
        var image = Model<Image>(Image.ModelTypeAlias, PublishedItemType.Media, ("umbracoWidth", null), ("umbracoHeight", ""), ("umbracoFile", null));
        Assert.Equal((0, 0, 0L), (image.UmbracoWidth, image.UmbracoHeight, image.UmbracoBytes));
        Assert.Null(image.UmbracoFile);
        Assert.Null(image.UmbracoExtension);

        // A null picker gives null, not an empty list. slidertTest, never given, is null too.
        var home = Content<HomePage>(HomePage.ModelTypeAlias, ("mainNavigationSelector", null));
        Assert.Null(home.MainNavigationSelector);
        Assert.Null(home.SlidertTest);
        var weekly = Element<WeeklyEvent>(WeeklyEvent.ModelTypeAlias, ("eventTime", null), ("allDay", null));
        // eventTime and allDay given as null give default(DateTime) and false. whichWeekofMonth
        // and daysOfTheWeek, never given, give 0 and null.
        Assert.Equal((default(DateTime), false, 0, null), (weekly.EventTime, weekly.AllDay, weekly.WhichWeekofMonth, weekly.DaysOfTheWeek));
        // A Page built with no values at all gives a null title.
        Assert.Null(Content<Page>(Page.ModelTypeAlias).OpenGraphTitle);
    }
}
