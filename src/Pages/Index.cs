using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace NasaApi.Pages
{
    /// <summary>
    /// Home page at /, where the pages' Back links lead.
    /// </summary>
    [Route("/")]
    [Layout(typeof(EmptyPage))]
    public class Index : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<a href=\"/apod\"><h3>Photo of the day</h3></a>\r\n");
            builder.AddMarkupContent(1, "<a href=\"/insight\"><h3>Latest mars weather</h3></a>");
        }
    }
}
