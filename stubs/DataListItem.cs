// Stand-in for Contentment's DataListItem (Umbraco.Community.Contentment, not served):
// one item of a data list.
namespace Umbraco.Community.Contentment.DataEditors;

public class DataListItem
{
    public string? Name { get; set; }

    public string? Value { get; set; }
}
