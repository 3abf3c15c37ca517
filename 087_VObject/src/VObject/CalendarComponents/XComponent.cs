namespace VObject.CalendarComponents {
    /// <summary>
    /// Represents an extended component.
    /// </summary>
    public class XComponent : Component {

        #region Initialization

        /// <summary>
        /// Instantiates a new custom/extended component.
        /// </summary>
        public XComponent(string name)
            : base(name) {
        }

        /// <summary>
        /// Instantiates a new custom/extended component, based on given
        /// properties.
        /// </summary>
        public XComponent(string name, PropertyCollection properties)
            : base(name, properties) {
        }

        /// <summary>
        /// The clone must keep the custom name, because the component name is the only thing that
        /// sets it apart.
        /// </summary>
        protected override Component CloneComponent() {
            return new XComponent(Name);
        }
        #endregion
    }
}
