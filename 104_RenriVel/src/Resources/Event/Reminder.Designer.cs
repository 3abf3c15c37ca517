namespace RenriVel.Resources.Event {
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Reminder {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Reminder() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.Event.Reminder", typeof(Reminder).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурсов со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на The method or operation is not implemented..
        /// </summary>
        internal static string TheMethodOrOperationIs {
            get {
                return ResourceManager.GetString("TheMethodOrOperationIs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &lt;html&gt; &lt;body&gt; &lt;p&gt;{0}&lt;/p&gt;
        ///&lt;!--&lt;p&gt;{1} &lt;a href=&quot;{2}&quot;&gt;{2}&lt;/a&gt;.&lt;/p&gt;--&gt; &lt;p&gt;{2}&lt;/p&gt;{3}{4}{5}&lt;p&gt;{6}&lt;/p&gt;
        ///   &lt;/body&gt;&lt;/html&gt;.
        /// </summary>
        internal static string TheMethodOrOperationIs2 {
            get {
                return ResourceManager.GetString("TheMethodOrOperationIs2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &lt;p&gt;{0}&lt;/p&gt;
        ///&lt;!--&lt;p&gt;{1} &lt;a href=&quot;{2}&quot;&gt;{2}&lt;/a&gt;.&lt;/p&gt;--&gt;{3}{4}{5}&lt;p&gt;{6}&lt;/p&gt;.
        /// </summary>
        internal static string TheMethodOrOperationIs3 {
            get {
                return ResourceManager.GetString("TheMethodOrOperationIs3", resourceCulture);
            }
        }
    }
}
