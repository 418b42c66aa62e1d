/*
 * Marker attribute with no members, itself marked with [Tag].
 */
using System;

[Tag]
internal sealed class TagAttribute : Attribute
{
    public TagAttribute()
    {
    }
}
