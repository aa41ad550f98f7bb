using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System;
using System.Collections.Generic;

////////////////////////////////////////////////////////////
namespace GalteLin
{
    /**
     * Provides static methods to validate a JSON-formatted string againt one of the LORVEZO Ingestion API's RESTful schemas 
     */
    internal static class Schema
    {
        /// <summary>
        /// These are assigned once in the static constructor and only read afterwards.
        /// </summary>
        private static JSchema _actionSchema;
        private static JSchema _alarmSchema;
        private static JSchema _deviceSchema;
        private static JSchema _eventSchema;
        private static JSchema _quantitySchema;
        private static JSchema _resourceSchema;
        private static JSchema _responseSchema;
        private static JSchema _siteSchema;

        /**
         * Static constructor that creates the JSchema instances used throughout
         */
        static Schema ()
        {
            // The resource schema is registered under both a relative and an absolute URI so that
            // a $ref written either way resolves to the bundled copy instead of being fetched.
            JSchemaPreloadedResolver resolver = new JSchemaPreloadedResolver();
            resolver.Add(new Uri("resource-schema.json", UriKind.RelativeOrAbsolute), GalteLin.Resources.Resources.resource_schema_json);
            resolver.Add(new Uri("http://www.lorvezo.com/schemas/resource-schema.json", UriKind.RelativeOrAbsolute), GalteLin.Resources.Resources.resource_schema_json);

            JSchemaReaderSettings settings = new JSchemaReaderSettings();
            settings.Resolver = resolver;
            // Schemas that fail version validation throw here, and a failure in a static
            // constructor makes every later use of Schema throw a TypeInitializationException.
            settings.ValidateVersion = true;

            // The order of parsing is free because each schema resolves references only through
            // the preloaded resolver.
            _actionSchema = JSchema.Parse(GalteLin.Resources.Resources.action_schema_json, settings);
            _alarmSchema = JSchema.Parse(GalteLin.Resources.Resources.alarm_schema_json, settings);
            _deviceSchema = JSchema.Parse(GalteLin.Resources.Resources.device_schema_json, settings);
            _eventSchema = JSchema.Parse(GalteLin.Resources.Resources.event_schema_json, settings);
            _quantitySchema = JSchema.Parse(GalteLin.Resources.Resources.quantity_schema_json, settings);
            _resourceSchema = JSchema.Parse(GalteLin.Resources.Resources.resource_schema_json, settings);
            _responseSchema = JSchema.Parse(GalteLin.Resources.Resources.response_schema_json, settings);
            _siteSchema = JSchema.Parse(GalteLin.Resources.Resources.site_schema_json, settings);
        }

        /**
         * Validates the given JSON-formatted string against the given JSchema
         */
        private static bool isValid (string jsonText, JSchema schema, out IList<string> errorMessages)
        {
            // Malformed JSON throws a JsonReaderException from Parse rather than returning false
            // with messages.
            return JToken.Parse(jsonText).IsValid(schema, out errorMessages);
        }

        /**
         * Validate a JSON-formatted string against the Action Schema
         */
        public static bool actionIsValid (string jsonText, out IList<string> errorMessages)
        {
            return isValid(jsonText, _actionSchema, out errorMessages);
        }

        /**
         * Validate a JSON-formatted string against the Alarm Schema
         */
        public static bool alarmIsValid (string jsonText, out IList<string> errorMessages)
        {
            return isValid(jsonText, _alarmSchema, out errorMessages);
        }

        /**
         * Validate a JSON-formatted string against the Device Schema
         */
        public static bool deviceIsValid (string jsonText, out IList<string> errorMessages)
        {
            return isValid(jsonText, _deviceSchema, out errorMessages);
        }

        /**
         * Validate a JSON-formatted string against the Event Schema
         */
        public static bool eventIsValid (string jsonText, out IList<string> errorMessages)
        {
            return isValid(jsonText, _eventSchema, out errorMessages);
        }

        /**
         * Validate a JSON-formatted string against the Quantity Schema
         */
        public static bool quantityIsValid (string jsonText, out IList<string> errorMessages)
        {
            return isValid(jsonText, _quantitySchema, out errorMessages);
        }

        /**
         * Validate a JSON-formatted string against the Resource Schema
         */
        public static bool resourceIsValid (string jsonText, out IList<string> errorMessages)
        {
            return isValid(jsonText, _resourceSchema, out errorMessages);
        }

        /**
         * Validate a JSON-formatted string against the Response Schema
         */
        public static bool responseIsValid (string jsonText, out IList<string> errorMessages)
        {
            return isValid(jsonText, _responseSchema, out errorMessages);
        }

        /**
         * Validate a JSON-formatted string against the Site Schema
         */
        public static bool siteIsValid (string jsonText, out IList<string> errorMessages)
        {
            return isValid(jsonText, _siteSchema, out errorMessages);
        }
    }
}
