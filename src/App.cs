/*
 * Renders the whole HTML document with a fixed head whose base href is /, then a body holding
 * Routes and the Blazor script.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace NasaApi
{
    /// <summary>
    /// The HTML document. Routes runs in the interactive server circuit that the Blazor script connects.
    /// </summary>
    public class App : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<!DOCTYPE html>\r\n");
            builder.OpenElement(1, "html");
            builder.AddAttribute(2, "lang", "en");
            builder.AddMarkupContent(3, "<head>\r\n    <meta charset=\"utf-8\">\r\n    <base href=\"/\">\r\n</head>\r\n");
            builder.OpenElement(4, "body");
            builder.OpenComponent<Routes>(5);
            // The render mode applies only to the Routes component just opened, so routing and
            // every page run interactively, while the document around them renders statically.
            builder.AddComponentRenderMode(RenderMode.InteractiveServer);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n<script src=\"_framework/blazor.web.js\"></script>\r\n");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
