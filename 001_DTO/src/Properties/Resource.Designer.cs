namespace WeldaNia.Properties {
    /// <summary>
    ///   A strongly-typed resource class for the form icons, embedded as WeldaNia.Properties.Resource.
    /// </summary>
    internal class Resource {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("WeldaNia.Properties.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Image Icon_material_error {
            get {
                return ((System.Drawing.Image)(ResourceManager.GetObject("Icon_material_error")));
            }
        }

        internal static System.Drawing.Image Icon_awesome_check_circle {
            get {
                return ((System.Drawing.Image)(ResourceManager.GetObject("Icon_awesome_check_circle")));
            }
        }
    }
}
