using System.Runtime.CompilerServices;

// API.rawRequest and the Schema checks are internal "for testing purposes".
[assembly: InternalsVisibleTo("GalteLin.Tests")]
