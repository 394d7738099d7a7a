/*
 * A message card whose text comes from the MessageTxt dependency property, with handlers for a
 * typewriter text block that gather the message pieces and recolor its text.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using rallaLio.Services;
namespace rallaLio.Controls
{
	public sealed partial class MessageCardControl
	{
		private string _messageTxt;

		public static readonly DependencyProperty MessageTxtProperty = DependencyProperty.Register("MessageTxt", typeof(string), typeof(MessageCardControl), new PropertyMetadata((object)"Welcome to the uPlayer!"));

		public string MessageTxt
		{
			get
			{
				return (string)GetValue(MessageTxtProperty);
			}
			set
			{
				SetValue(MessageTxtProperty, value);
			}
		}
		public MessageCardControl()
		{
			InitializeComponent();
		}
		
		private void typewriterTextblock1_IndexMessage(string[] obj)
		{
			// Joins the pieces with no separator, so {"Hel", "lo"} becomes "Hello".
			_messageTxt = string.Concat(obj);
		}

		private void typewriterTextblock1_WriteMessage()
		{
			// The TextFillColorInverse resource must hold a Windows.UI.Color, or the cast throws.
			typewriterTextblock1.Foreground = new SolidColorBrush((Windows.UI.Color)Application.Current.Resources[@"TextFillColorInverse"]);
			
		}
	}
}
