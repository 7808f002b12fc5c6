/*
 * Registers MVC without endpoint routing, then builds the request pipeline from a development
 * error page, static files, conventional MVC routes and a final catch-all response.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Lect7_Mvc
{
    public class Startup
    {
        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // Endpoint routing is turned off so that the UseMvc route table below can be used.
            services.AddMvc(options => options.EnableEndpointRouting = false);
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline
        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage(); // No parameters needed
            }

            app.UseStaticFiles(); // No parameters needed

            // With the defaults, "/" runs Course/Index, and "/Course/Details/2" runs Details with
            // id 2; id may be left out.
            app.UseMvc(routes =>
            {
                // Match and handle all routes of the form:
                //  Course/Index/ONE_ID
                routes.MapRoute(
                    name: "default",
                    template: "{Controller=Course}/{action=Index}/{id?}"
                    );
            });

            // Because it comes last, this terminal handler answers only requests that static files
            // and MVC did not handle, always with the same text.
            app.Run(async context =>
            {
                await context.Response.WriteAsync("Server Error!");
            });
        }
    }
}
