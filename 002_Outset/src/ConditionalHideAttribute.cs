/*
 * Inspector attribute that only carries data for a property drawer to read when it draws the
 * tagged member: a source field name, a second field name, and hide and inverse flags.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field
| System.AttributeTargets.Property
| System.AttributeTargets.Class
| System.AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{
    public string ConditionalSourceField = string.Empty;
    /// <summary>
    /// No constructor sets this second field name, so it stays empty unless it is given as a named
    /// argument where the attribute is applied.
    /// </summary>
    public string ConditionalSourceField2 = string.Empty;
    public bool HideInInspector = false;
    public bool Inverse = false;

    public ConditionalHideAttribute(string conditionalSourceField)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = false;
        this.Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = inverse;
    }
}
