using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace NasaApi.Pages
{
    /// <summary>
    /// Layout of the pages: renders the page and nothing around it.
    /// </summary>
    public class EmptyPage : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Body);
        }
    }
}
