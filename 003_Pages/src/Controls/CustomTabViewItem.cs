/*
 * A TabViewItem that adds a picture-in-picture notification: handlers subscribe to
 * PictureInPictureClick and run when the button handler fires or when RaisePictureInPictureAction
 * is called directly.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
namespace rallaLio.Controls
{
	public class CustomTabViewItem : TabViewItem
	{
		private Action _pictureInPictureClicked;


		public bool IsPictureInPictureEnabled;

		public event Action PictureInPictureClick
		{
			add
			{
				_pictureInPictureClicked += value;
			}
			remove
			{
				_pictureInPictureClicked -= value;
			}
		}

		public CustomTabViewItem()
		{
			// Reuses the stock TabViewItem style, so this subclass needs no default template of
			// its own.
			DefaultStyleKey = typeof(TabViewItem);
		}

		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
		}

		private void PictureInPictureButton_Click(object sender, RoutedEventArgs e)
		{
			RaisePictureInPictureAction();
		}
		public void RaisePictureInPictureAction()
		{
			Action pictureInPictureClicked = _pictureInPictureClicked;
			if (pictureInPictureClicked != null)
			{
				pictureInPictureClicked();
			}
		}
	}
}
