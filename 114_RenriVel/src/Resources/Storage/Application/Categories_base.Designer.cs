namespace RenriVel.Resources.Storage.Application {
    using System.Reflection;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Categories_base {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Categories_base() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.Storage.Application.Categories_base", typeof(Categories_base).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string _Draft {
            get {
                return ResourceManager.GetString("_Draft", resourceCulture);
            }
        }
        
        public static string _Important {
            get {
                return ResourceManager.GetString("_Important", resourceCulture);
            }
        }
        
        public static string _Inbox {
            get {
                return ResourceManager.GetString("_Inbox", resourceCulture);
            }
        }
        
        public static string _purchases {
            get {
                return ResourceManager.GetString("_purchases", resourceCulture);
            }
        }
        
        public static string _Sent {
            get {
                return ResourceManager.GetString("_Sent", resourceCulture);
            }
        }
        
        public static string Anniversary {
            get {
                return ResourceManager.GetString("Anniversary", resourceCulture);
            }
        }
        
        public static string Birthday {
            get {
                return ResourceManager.GetString("Birthday", resourceCulture);
            }
        }
        
        public static string Blue_flag {
            get {
                return ResourceManager.GetString("Blue_flag", resourceCulture);
            }
        }
        
        public static string Business {
            get {
                return ResourceManager.GetString("Business", resourceCulture);
            }
        }
        
        public static string Competition {
            get {
                return ResourceManager.GetString("Competition", resourceCulture);
            }
        }
        
        public static string Favorites {
            get {
                return ResourceManager.GetString("Favorites", resourceCulture);
            }
        }
        
        public static string forums {
            get {
                return ResourceManager.GetString("forums", resourceCulture);
            }
        }
        
        public static string Fun {
            get {
                return ResourceManager.GetString("Fun", resourceCulture);
            }
        }
        
        public static string Gifts {
            get {
                return ResourceManager.GetString("Gifts", resourceCulture);
            }
        }
        
        public static string Goals_Objectives {
            get {
                return ResourceManager.GetString("Goals_Objectives", resourceCulture);
            }
        }
        
        public static string Green_flag {
            get {
                return ResourceManager.GetString("Green_flag", resourceCulture);
            }
        }
        
        public static string Holiday {
            get {
                return ResourceManager.GetString("Holiday", resourceCulture);
            }
        }
        
        public static string Holiday_Cards {
            get {
                return ResourceManager.GetString("Holiday_Cards", resourceCulture);
            }
        }
        
        public static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        public static string Hot_Contacts {
            get {
                return ResourceManager.GetString("Hot_Contacts", resourceCulture);
            }
        }
        
        public static string Ideas {
            get {
                return ResourceManager.GetString("Ideas", resourceCulture);
            }
        }
        
        public static string Important {
            get {
                return ResourceManager.GetString("Important", resourceCulture);
            }
        }
        
        public static string International {
            get {
                return ResourceManager.GetString("International", resourceCulture);
            }
        }
        
        public static string Key_Customer {
            get {
                return ResourceManager.GetString("Key_Customer", resourceCulture);
            }
        }
        
        public static string Miscellaneous {
            get {
                return ResourceManager.GetString("Miscellaneous", resourceCulture);
            }
        }
        
        public static string Must_Attend {
            get {
                return ResourceManager.GetString("Must_Attend", resourceCulture);
            }
        }
        
        public static string Needs_Preparation {
            get {
                return ResourceManager.GetString("Needs_Preparation", resourceCulture);
            }
        }
        
        public static string Newsletter {
            get {
                return ResourceManager.GetString("Newsletter", resourceCulture);
            }
        }
        
        public static string NoCategory {
            get {
                return ResourceManager.GetString("NoCategory", resourceCulture);
            }
        }
        
        public static string NoTag {
            get {
                return ResourceManager.GetString("NoTag", resourceCulture);
            }
        }
        
        public static string Orange_flag {
            get {
                return ResourceManager.GetString("Orange_flag", resourceCulture);
            }
        }
        
        public static string Personal {
            get {
                return ResourceManager.GetString("Personal", resourceCulture);
            }
        }
        
        public static string Phone_Call {
            get {
                return ResourceManager.GetString("Phone_Call", resourceCulture);
            }
        }
        
        public static string Phone_Calls {
            get {
                return ResourceManager.GetString("Phone_Calls", resourceCulture);
            }
        }
        
        public static string Promotion {
            get {
                return ResourceManager.GetString("Promotion", resourceCulture);
            }
        }
        
        public static string promotions {
            get {
                return ResourceManager.GetString("promotions", resourceCulture);
            }
        }
        
        public static string Purple_flag {
            get {
                return ResourceManager.GetString("Purple_flag", resourceCulture);
            }
        }
        
        public static string Red_flag {
            get {
                return ResourceManager.GetString("Red_flag", resourceCulture);
            }
        }
        
        public static string School {
            get {
                return ResourceManager.GetString("School", resourceCulture);
            }
        }
        
        public static string social {
            get {
                return ResourceManager.GetString("social", resourceCulture);
            }
        }
        
        public static string Sport {
            get {
                return ResourceManager.GetString("Sport", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string Strategies {
            get {
                return ResourceManager.GetString("Strategies", resourceCulture);
            }
        }
        
        public static string Suppliers {
            get {
                return ResourceManager.GetString("Suppliers", resourceCulture);
            }
        }
        
        public static string Time_and_Expenses {
            get {
                return ResourceManager.GetString("Time_and_Expenses", resourceCulture);
            }
        }
        
        public static string Travel_Required {
            get {
                return ResourceManager.GetString("Travel_Required", resourceCulture);
            }
        }
        
        public static string updates {
            get {
                return ResourceManager.GetString("updates", resourceCulture);
            }
        }
        
        public static string Vacation {
            get {
                return ResourceManager.GetString("Vacation", resourceCulture);
            }
        }
        
        public static string VIP {
            get {
                return ResourceManager.GetString("VIP", resourceCulture);
            }
        }
        
        public static string Waiting {
            get {
                return ResourceManager.GetString("Waiting", resourceCulture);
            }
        }
        
        public static string Work {
            get {
                return ResourceManager.GetString("Work", resourceCulture);
            }
        }
        
        public static string Yellow_flag {
            get {
                return ResourceManager.GetString("Yellow_flag", resourceCulture);
            }
        }
    }
}
