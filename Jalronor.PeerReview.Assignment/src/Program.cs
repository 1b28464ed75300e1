/*
 * Builds and runs the web host. It registers controllers, Swagger, an open CORS policy, the
 * ApiAuthentication middleware and the scoped services and repositories the controllers take in
 * their constructors, and it raises body limits for large uploads. It then sets up the request
 * pipeline.
 */
using Jalronor.Peerreview.MyAssignment.Infrastructure.Interface;
using Jalronor.Peerreview.MyAssignment.Infrastructure.Repositories;
using Jalronor.Peerreview.MyAssignment.Applications.Interface;
using Jalronor.Peerreview.MyAssignment.Applications.Service;
using Jalronor.PeerReview.Assignment.Middleware;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers();
// Learn more about configuring Swagger/OpenAPI at https://aka.ms/aspnetcore/swashbuckle
builder.Services.AddEndpointsApiExplorer();
builder.Services.AddTransient<ApiAuthentication>();
builder.Services.AddSwaggerGen();

// Add CORS services
builder.Services.AddCors(options =>
{
    options.AddDefaultPolicy(builder =>
    {
        builder.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader();
    });
});
// Scoped means one instance per HTTP request, shared by every class that asks for it during that
// request.
builder.Services.AddScoped<IDemoService,Services>();
builder.Services.AddScoped<IDemoRepo,DumyRepo>();
builder.Services.AddScoped<IinvitationRepo, InvitationRepo>();
builder.Services.AddScoped<Iinvitations, invitationServices>();
builder.Services.AddScoped<ICoReviewer, CoReviewerRepo>(); 
builder.Services.AddScoped<ICoReviewerServices, CoReviewerServices>(); 
// These set host-wide 2 GiB defaults for multipart form bodies and Kestrel request bodies, the
// same limits the upload action sets for itself.
builder.Services.Configure<Microsoft.AspNetCore.Http.Features.FormOptions>(options =>
{
    options.MultipartBodyLengthLimit = 2147483648; // 2 GB
});

builder.WebHost.ConfigureKestrel(serverOptions =>
{
    serverOptions.Limits.MaxRequestBodySize = 2147483648; // 2 GB
});
var app = builder.Build();

// Configure the HTTP request pipeline.
    app.UseSwagger();
app.UseSwaggerUI();


app.UseHttpsRedirection();

//  Use CORS policy

app.UseCors();
// Middleware runs in the order it is added, so each request passes CORS, then ApiAuthentication,
// then authorization before it reaches a controller.
app.UseMiddleware<ApiAuthentication>();
app.UseAuthorization();

app.MapControllers();


app.Run();
