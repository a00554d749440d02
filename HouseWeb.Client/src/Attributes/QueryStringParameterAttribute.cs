/*
 * Marks a property, at most once, with an optional Name; the parameterless constructor leaves Name
 * null.
 */
namespace HouseWeb.Client.Attributes;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public sealed class QueryStringParameterAttribute : Attribute
{
    public string Name { get; }

    public QueryStringParameterAttribute()
    {
    }
    
    public QueryStringParameterAttribute(string name)
    {
        Name = name;
    }
}
