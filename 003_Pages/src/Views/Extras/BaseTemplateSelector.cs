using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Models;

namespace rallaLio.Extras
{
    /// <summary>
    /// Template selector entirely composed in code.
    /// </summary>
    internal sealed class BaseTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the folder template.
        /// </summary>
        /// <value>The folder template.</value>
		public DataTemplate FolderTemplate
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the file template.
        /// </summary>
        /// <value>The file template.</value>
		public DataTemplate FileTemplate
		{
			get;
			set;
		}

        /// <summary>
        /// When overridden in a derived class, returns a DataTemplate based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <returns>Returns a DataTemplate or null. The default value is null.</returns>
        protected override DataTemplate SelectTemplateCore(object item)
        {
            // An item that is not a FavoriteModel, null included, gets no template from this
            // selector. If FolderTemplate or FileTemplate was never set, the matching item also
            // gets null.
            return item is FavoriteModel ? ((FavoriteModel)item).IsFolder ? FolderTemplate : FileTemplate : null;
        }

    }

}
