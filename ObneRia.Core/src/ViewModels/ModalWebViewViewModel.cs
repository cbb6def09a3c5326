/*
 * Shows a web page modally. Navigation passes in a WebViewObject whose title and URL are copied
 * into bindable properties, and BackCommand closes the screen.
 */
using MvvmCross.Core.ViewModels;
using System;
using System.Threading.Tasks;

using ObneRia.Core.Services;

using ObneRia.Core.HelperClasses;

namespace ObneRia.Core.ViewModels
{
	public class ModalWebViewModel : MvxViewModelExtended<WebViewObject>
	{
		public ModalWebViewModel()
		{
			BackCommand = new MvxAsyncCommand(Back);
		}

		public IMvxAsyncCommand BackCommand { get; private set; }

		private async Task Back()
		{
			await navigationService.Close(this);
		}

		private string url;
		public string Url
		{
			get { return url; }
			set
			{
				url = value;
				RaisePropertyChanged(() => Url);
			}
		}

		private string title;
		public string Title
		{
			get { return title; }
			set
			{
				title = value;
				RaisePropertyChanged(() => Title);
			}
		}

		/// <summary>
		/// The parameter is dereferenced, so it must not be null; both values are sent with the
		/// Initialized event before the base Prepare runs.
		/// </summary>
		public override void Prepare(WebViewObject parameter)
		{
			this.Title = parameter.Title;
			this.Url = parameter.Url;

			this.TrackEvent("Initialized",
			                new System.Collections.Generic.Dictionary<string, string> {
				{ "Title", Title },
				{ "Url", Url }
			}
			);

			base.Prepare(parameter);
		}

	}

	public class WebViewObject
	{
		/// <summary>
		/// The constructor takes the URL before the title, so callers must pass them in that order.
		/// </summary>
		public WebViewObject(string Url, string Title)
		{
			this.Url = Url;
			this.Title = Title;
		}

		public string Url { get; set; }
		public string Title { get; set; }
	}

}
