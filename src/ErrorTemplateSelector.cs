/*
 * Supplies carousel pages for error codes. Each selection builds a fresh template whose content
 * comes from ErrorCodeCarouselContent, using the item's index, the stored ErrorCodeTable and the
 * "no" handler.
 */
using System;using Xamarin.Forms;
using ZenreNex.Data.BL;

namespace ZenreNex
{
	public class ErrorTemplateSelector : DataTemplateSelector
	{
		private static ErrorTemplateSelector _instance;
		public static bool isErrorLoaded { get; set; }
		static DataTemplate errorData;
		EventHandler onNoSelected;
		ErrorCodeTable errorSearchData;

		public ErrorTemplateSelector(EventHandler onNoSelected, ErrorCodeTable errorSearchData)
		{
			this.onNoSelected = onNoSelected;
			this.errorSearchData = errorSearchData;
		}
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// item must be a boxed Int32, and any other type throws InvalidCastException here.
			Console.WriteLine("***** index " + (Int32)item);
			errorData = null;
			errorData = new DataTemplate(() =>
			{
				var errorContent = ErrorCodeCarouselContent.GetInstance((Int32)item, errorSearchData, onNoSelected);
				return errorContent;

			});
			isErrorLoaded = false;
			return errorData;

		}

		public static ErrorTemplateSelector GetInstatnce(EventHandler onNoSelected, ErrorCodeTable errorSearchData)
		{
			// Clearing _instance first means each call builds a new selector and sets
			// isErrorLoaded to true, and the next OnSelectTemplate sets it back to false.
			_instance = null;
			if (_instance == null)
			{
				_instance = new ErrorTemplateSelector(onNoSelected, errorSearchData);
				isErrorLoaded = true;

			}
			return _instance;
		}
	}
}
