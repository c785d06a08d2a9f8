namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// A custom attribute used by the editor to notify it when the value of the property is
    /// changed.
    /// </summary>
    public sealed class GetSetAttribute : PropertyAttribute
    {
        /// <summary>
        /// The name of the property that is gonna be used by the editor.
        /// </summary>
        public readonly string name;

        /// <summary>
        /// True is the editor needs to update the value of the property.
        /// </summary>
        public bool dirty;

        /// <summary>
        /// Makes a new instance of <see cref="GetSetAttribute"/>.
        /// </summary>
        /// <param name="name">The name of the property that is gonna be used by the editor</param>
        public GetSetAttribute(string name)
        {
            // The property is matched by this string, so renaming the property does not update it.
            // dirty starts false and nothing here sets it.
            this.name = name;
        }
    }

    /// <summary>
    /// Custom property attribute for a floating point attribute with a defined minimum value.
    /// </summary>
    public sealed class MinAttribute : PropertyAttribute
    {
        /// <summary>
        /// The minimum value for the property.
        /// </summary>
        public readonly float min;

        /// <summary>
        /// Creates a new Min property attribute.
        /// </summary>
        /// <param name="min">The minimum value</param>
        public MinAttribute(float min)
        {
            // Only the bound is stored; nothing in this attribute clamps a value.
            this.min = min;
        }
    }

    /// <summary>
    /// Custom property attribute to drawn using a trackball control in the inspector.
    /// </summary>
    public sealed class TrackballAttribute : PropertyAttribute
    {
        /// <summary>
        /// The name of the static method to use on the target object.
        /// </summary>
        public readonly string method;

        /// <summary>
        /// Creates a new Trackball property attribute.
        /// </summary>
        /// <param name="method">The static method to use on the target object (must live in the same
        /// class)</param>
        public TrackballAttribute(string method)
        {
            // The method is found by its name as a static method of the field's own class, so
            // renaming that method leaves this string stale.
            this.method = method;
        }
    }

    /// <summary>
    /// An attribute to force the inspector to show a group of trackballs in a single line.
    /// </summary>
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
    }
}
