/*
 * Registers the application's services and builds the HTTP pipeline. The MySQL context and both
 * services are scoped, though the services open their own scopes per call. The pipeline serves
 * wwwroot files, including uploaded images, and routes other requests to controllers.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using VisitorManagementAPI.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Http.Features;
using VisitorManagementAPI.Services;

namespace VisitorManagementAPI
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // The MySQL server version is fixed at 5.7.21 rather than detected, which sets the SQL
            // the provider generates.
            services.AddDbContext<centraldbContext>(options => options.UseMySql(Configuration.GetConnectionString("DefaultConnection"),
                ServerVersion.Create(new Version(5, 7, 21), Pomelo.EntityFrameworkCore.MySql.Infrastructure.ServerType.MySql)),
                           ServiceLifetime.Scoped,  //scoped lifetime
                           ServiceLifetime.Scoped//scoped DbContext lifetime
                           );

            services.AddControllers();
            services.AddScoped<ILoginService, LoginService>();
            services.AddScoped<IVisitorService, VisitorService>();

            services.Configure<FormOptions>(options => 
            {
                // Raising the threshold to Int32.MaxValue keeps multipart form sections buffered
                // in memory instead of spilling to temporary files.
                options.MemoryBufferThreshold = Int32.MaxValue;
            });
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            app.UseHttpsRedirection();

            // Coming before routing, static files such as stored visitor images are answered
            // directly without reaching controllers.
            app.UseStaticFiles();

            app.UseRouting();

            // Authorization must sit between UseRouting and UseEndpoints so it can see the
            // selected endpoint.
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
            });
        }
    }
}
