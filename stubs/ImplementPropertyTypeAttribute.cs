// Stand-in for Umbraco's ImplementPropertyTypeAttribute (Umbraco.Cms.Infrastructure 13, not served):
// marks a model property with the alias of the property type that it reads.
namespace Umbraco.Cms.Core.Models.PublishedContent;

[AttributeUsage(AttributeTargets.Property, Inherited = true)]
public sealed class ImplementPropertyTypeAttribute : Attribute
{
    public ImplementPropertyTypeAttribute(string alias) => Alias = alias;

    public string Alias { get; }
}
