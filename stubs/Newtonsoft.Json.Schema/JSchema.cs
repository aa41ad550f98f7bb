// Stand-in for Json.NET Schema (Newtonsoft.Json.Schema): JSchema.Parse, JSchemaReaderSettings,
// JSchemaPreloadedResolver and the JToken.IsValid extension, as GalteLin.Schema calls them.
// Reading, $ref resolution and validation are handed on to NJsonSchema.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NJsonSchema;
using NJsonSchemaDocument = NJsonSchema.JsonSchema;
using NJsonSchema.References;

namespace Newtonsoft.Json.Schema
{
    /// <summary>Schema documents handed out by URI when a $ref names them.</summary>
    public class JSchemaPreloadedResolver
    {
        internal readonly Dictionary<string, string> Documents = new Dictionary<string, string>();

        public void Add(Uri uri, string value)
        {
            Documents[uri.OriginalString] = value;
        }
    }

    public class JSchemaReaderSettings
    {
        public JSchemaPreloadedResolver Resolver { get; set; }

        /// <summary>When set, a schema whose $schema names a draft NJsonSchema does not read is refused.</summary>
        public bool ValidateVersion { get; set; }
    }

    public class JSchema
    {
        private static readonly string[] KnownDrafts =
        {
            "http://json-schema.org/draft-04/schema#",
            "http://json-schema.org/draft-06/schema#",
            "http://json-schema.org/draft-07/schema#"
        };

        internal NJsonSchemaDocument Schema;

        public static JSchema Parse(string json, JSchemaReaderSettings settings)
        {
            if (settings.ValidateVersion)
            {
                string version = (string)JObject.Parse(json)["$schema"];
                if (version != null && !KnownDrafts.Contains(version))
                {
                    throw new JsonException("Unsupported schema version: " + version);
                }
            }
            return new JSchema { Schema = Read(json, settings.Resolver) };
        }

        private static NJsonSchemaDocument Read(string json, JSchemaPreloadedResolver resolver)
        {
            // The document path only lets NJsonSchema follow a $ref to another document; every such
            // reference is answered from the preloaded documents, by its URI or its file name.
            return Task.Run(() => NJsonSchemaDocument.FromJsonAsync(json, "preloaded.json",
                root => new PreloadedReferenceResolver(root, resolver))).GetAwaiter().GetResult();
        }

        /// <summary>Resolves a $ref to another document from the preloaded ones only; nothing is fetched.</summary>
        private class PreloadedReferenceResolver : JsonReferenceResolver
        {
            private readonly JSchemaPreloadedResolver _resolver;

            public PreloadedReferenceResolver(NJsonSchemaDocument root, JSchemaPreloadedResolver resolver)
                : base(new JsonSchemaAppender(root, new DefaultTypeNameGenerator()))
            {
                _resolver = resolver;
            }

            public override Task<IJsonReference> ResolveFileReferenceAsync(string filePath, CancellationToken cancellationToken = default)
            {
                return Resolve(filePath);
            }

            public override Task<IJsonReference> ResolveUrlReferenceAsync(string url, CancellationToken cancellationToken = default)
            {
                return Resolve(url);
            }

            private Task<IJsonReference> Resolve(string path)
            {
                string json;
                if (_resolver == null || !(_resolver.Documents.TryGetValue(path, out json) ||
                                           _resolver.Documents.TryGetValue(System.IO.Path.GetFileName(path), out json)))
                {
                    throw new JsonException("Cannot resolve schema reference: " + path);
                }
                return Task.FromResult<IJsonReference>(Read(json, _resolver));
            }
        }
    }

    public static class SchemaExtensions
    {
        public static bool IsValid(this JToken source, JSchema schema, out IList<string> errorMessages)
        {
            errorMessages = schema.Schema.Validate(source).Select(e => e.ToString()).ToList();
            return errorMessages.Count == 0;
        }
    }
}
