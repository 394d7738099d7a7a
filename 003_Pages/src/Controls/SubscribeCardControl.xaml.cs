/*
 * Card control that exposes one SubscribeDatumModel through the SubscribeTaskLists dependency
 * property, so the value can be set through bindings with change notification.
 */
using Authenticate.Models;
using global::Microsoft.UI.Xaml;
using global::Microsoft.UI.Xaml.Controls;
using global::Microsoft.UI.Xaml.Data;
using global::Microsoft.UI.Xaml.Input;
namespace rallaLio.Controls
{
	public sealed partial class SubscribeCardControl
	{
		
		/// <summary>
		/// Registered with a null default, so the card holds no model until one is assigned.
		/// </summary>
		public static readonly DependencyProperty SubscribeTaskListsProperty = DependencyProperty.Register("SubscribeTaskLists", typeof(SubscribeDatumModel), typeof(SubscribeCardControl), new PropertyMetadata((object)null));

		public SubscribeDatumModel SubscribeTaskLists
		{
			get
			{
				return (Authenticate.Models.SubscribeDatumModel)GetValue(SubscribeTaskListsProperty);
			}
			set
			{
				SetValue(SubscribeTaskListsProperty, value);
			}
		}
		
		public SubscribeCardControl()
		{
			InitializeComponent();
			
			
		}
	}
}
