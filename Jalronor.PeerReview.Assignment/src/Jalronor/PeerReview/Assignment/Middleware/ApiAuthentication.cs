/*
 * Lets a request through only when the header named by Configuration.APIKey equals
 * Configuration.APIValue; any other request, including one without the header, gets 401 with a
 * short text and never reaches the later middleware.
 */
using Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration;

namespace Jalronor.PeerReview.Assignment.Middleware
{
    public class ApiAuthentication : IMiddleware
    {
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            if (context.Request.Headers[Configuration.APIKey] != Configuration.APIValue)
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                await context.Response.WriteAsync("Invalid or missing API key.");
                return;
            }
            await next(context);
        }
    }
}
