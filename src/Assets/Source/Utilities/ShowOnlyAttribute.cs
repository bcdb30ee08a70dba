/*
 * Empty PropertyAttribute subclass: it adds no data or behaviour of its own.
 */
using UnityEngine;

public class ShowOnlyAttribute : PropertyAttribute
{
}
