/*
 * Acts as a XAML markup extension that turns a resource key in Text into a localized string. The
 * lookup uses the multilingual plugin's current culture, and a key with no entry is returned as
 * is.
 */
using IsoChecker.Translations;
using Plugin.Multilingual;
using System;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IsoChecker
{
    /// <summary>
    /// Lets Text be given as the extension's content rather than as a named attribute.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private const string ResourceId = "IsoChecker.Translations.IsoResources";

        /// <summary>
        /// Lazy creates the ResourceManager once, on first use, and shares it across all instances.
        /// </summary>
        private static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() =>
            new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";

            var ci = CrossMultilingual.Current.CurrentCultureInfo;

            var translation = resmgr.Value.GetString(Text, ci);

            // A key with no resource entry shows the key itself. A null Text gives an empty string
            // above.
            return translation == null ? Text : translation;
        }
    }
}
