/*
 * Shows NASA's astronomy picture of the day as a Blazor page at /apod. OnInitialized creates a
 * WebClient and calls LoadImage, which downloads the JSON synchronously, keeps the parsed object
 * in cImageData and copies the media URL, title and explanation into fields. BuildRenderTree shows
 * the title and explanation, then chooses an img or an iframe from media_type. Dispose releases
 * the client.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using System;
using System.Net;
using Newtonsoft.Json.Linq;
namespace NasaApi.Pages
{
	[Route("/apod")]
	[Layout(typeof(EmptyPage))]
	public class NaPhoto : ComponentBase, IDisposable
	{
		protected string Url { get; set; }
		protected string title { get; set; }
		protected string explanation { get; set; }
		private WebClient client;
		private JObject cImageData { get; set; }
		[Inject]
		protected IConfiguration Configuration { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.AddMarkupContent(0, "<head>\r\n    <title>Photo Of The Day</title>\r\n</head>\r\n\r\n");
			builder.OpenElement(1, "div");
			builder.AddAttribute(2, "style", "text-align: center;");
			builder.AddMarkupContent(3, "\r\n\r\n    ");
			builder.AddMarkupContent(4, "<a class=\"backLink\" href=\"/\"><h3>Back</h3></a>\r\n\r\n    ");
			builder.AddMarkupContent(5, "<h1 style=\"margin-right: 85px;\">Photo of the day</h1>\r\n\r\n    <hr style=\"background-color: #000000;\">\r\n    \r\n    ");

			builder.OpenElement(6, "div");
			builder.AddAttribute(7, "class", "explanationTitle");
			builder.AddMarkupContent(8, "    \r\n    ");
			builder.OpenElement(9, "h3");
			builder.AddContent(10, "Title : ");
			builder.AddContent(11, title);
			builder.CloseElement();
			builder.AddMarkupContent(12, "\r\n\r\n    ");
			builder.OpenElement(13, "div");
			builder.AddContent(14, "Explanation : ");
			builder.AddContent(15, explanation);
			builder.CloseElement();
			builder.AddMarkupContent(16, "\r\n\r\n    \r\n    ");
			builder.CloseElement();
			builder.AddMarkupContent(17, "\r\n\r\n");

			// cImageData must be set before rendering, and OnInitialized sees to that. A
			// media_type other than image or video renders neither element.
			var mediaType = cImageData["media_type"].ToString();
			if (mediaType == "image")
			{
				builder.AddContent(18, "            ");
				builder.OpenElement(19, "img");
				builder.AddAttribute(20, "class", "naPhoto");
				builder.AddAttribute(21, "src", Url);
				builder.CloseElement();
				builder.AddMarkupContent(22, "\r\n");
			}
			else if (mediaType == "video")
			{
				builder.AddContent(23, "           ");
				builder.OpenElement(24, "iframe");
				builder.AddAttribute(25, "src", Url);
				builder.CloseElement();
				builder.AddMarkupContent(26, "\r\n");
			}
			builder.AddMarkupContent(27, "\r\n");
			builder.CloseElement();
		}

		protected override void OnInitialized()
		{
			base.OnInitialized();
			client = new WebClient();
			LoadImage();

		}
		/// <summary>
		/// Called when the component is removed; the client exists only after OnInitialized has
		/// run.
		/// </summary>
		public void Dispose()
		{
			client.Dispose();
		}
		private void LoadImage()
		{ //Only HD is set as True for best quality
			// A failed request makes DownloadString throw a WebException, and nothing here catches
			// it.
			var result = client.DownloadString(Configuration["NasaApi"] + "/planetary/apod?hd=true&api_key=DEMO_KEY ");
			cImageData = JObject.Parse(result);

			try
			{
				// A missing hdurl makes the indexer return null, and ToString then throws, so the
				// catch falls back to url. Title and explanation are read again there because the
				// throw skips them.
				Url = cImageData["hdurl"].ToString();
				title = cImageData["title"].ToString();
				explanation = cImageData["explanation"].ToString();
			}
			catch
			{
				Url = cImageData["url"].ToString();
				title = cImageData["title"].ToString();
				explanation = cImageData["explanation"].ToString();
			}
		}
	}
}
