/*
 * Declares an empty Widget class with no fields or methods.
 */
using UnityEngine;

namespace HUDUber
{
    public class Widget
    {
    }
}
