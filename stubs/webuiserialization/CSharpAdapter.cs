// Stand-in for webuiserialization (the web interface's Java property classes compiled with IKVM):
// only what LorsaNor and DatabaseTransfer call. The Details blob of a web_Admin, web_Groups,
// web_Graphs, web_GraphTemplates or web_Users row holds its properties as a UTF-8 JSON object;
// a null or empty blob reads as no properties, a blob that is not such an object throws.
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace java.lang
{
    /// <summary>Stands in for the IKVM root class the property classes derive from.</summary>
    public class Object
    {
        public virtual bool equals(Object obj)
        {
            return Equals(obj);
        }
    }
}

namespace webuiserialization
{
    /// <summary>Properties kept as the JSON object of a Details blob.</summary>
    public class Properties : java.lang.Object
    {
        internal readonly JObject json;

        internal Properties(JObject json)
        {
            this.json = json;
        }

        public override bool equals(java.lang.Object obj)
        {
            Properties other = obj as Properties;
            return other != null && other.GetType() == GetType() && JToken.DeepEquals(json, other.json);
        }
    }

    public class AdminProperties : Properties
    {
        internal AdminProperties(JObject json) : base(json) { }
    }

    public class GroupProperties : Properties
    {
        internal GroupProperties(JObject json) : base(json) { }
    }

    public class GraphProperties : Properties
    {
        internal GraphProperties(JObject json) : base(json) { }
    }

    public class GraphTemplateProperties : Properties
    {
        internal GraphTemplateProperties(JObject json) : base(json) { }
    }

    /// <summary>What a graph ID points at (the name is kept in the blob, e.g. "Graph").</summary>
    public class GraphIDType
    {
        private readonly string name;

        public GraphIDType(string name)
        {
            this.name = name;
        }

        public static GraphIDType None()
        {
            return new GraphIDType("None");
        }

        internal string Name
        {
            get { return name; }
        }
    }

    public class GraphID
    {
        private readonly GraphIDType type;
        private readonly long graphId;

        public GraphID(GraphIDType type, long id)
        {
            this.type = type;
            this.graphId = id;
        }

        public GraphIDType graphIDType()
        {
            return type;
        }

        public long id()
        {
            return graphId;
        }
    }

    /// <summary>
    /// A web user's properties: default view, default graph ({"type","id"}), group, the graphs
    /// per site and the dashboard types.
    /// </summary>
    public class UserProperties : Properties
    {
        internal UserProperties(JObject json) : base(json) { }

        public UserProperties(JToken defaultView, GraphID defaultGraph, JToken group, JToken siteGraphs, JToken dashboardTypes)
            : base(new JObject())
        {
            json["defaultView"] = defaultView;
            json["defaultGraph"] = new JObject { ["type"] = defaultGraph.graphIDType().Name, ["id"] = defaultGraph.id() };
            json["group"] = group;
            json["siteGraphs"] = siteGraphs;
            json["dashboardTypes"] = dashboardTypes;
        }

        public JToken defaultView() { return json["defaultView"]; }
        public JToken group() { return json["group"]; }
        public JToken siteGraphs() { return json["siteGraphs"]; }
        public JToken dashboardTypes() { return json["dashboardTypes"]; }

        public GraphID defaultGraph()
        {
            JToken g = json["defaultGraph"];
            if (g == null || g.Type != JTokenType.Object)
                return new GraphID(GraphIDType.None(), 0);
            return new GraphID(new GraphIDType((string)g["type"] ?? "None"), (long?)g["id"] ?? 0);
        }
    }

    public class CSharpAdapter
    {
        private static JObject Read(byte[] details)
        {
            if (details == null || details.Length == 0)
                return new JObject();
            return JObject.Parse(Encoding.UTF8.GetString(details));
        }

        public AdminProperties deserializeAdminProperties(byte[] details) { return new AdminProperties(Read(details)); }
        public GroupProperties deserializeGroupProperties(byte[] details) { return new GroupProperties(Read(details)); }
        public GraphProperties deserializeGraphProperties(byte[] details) { return new GraphProperties(Read(details)); }
        public GraphTemplateProperties deserializeGraphTemplateProperties(byte[] details) { return new GraphTemplateProperties(Read(details)); }
        public UserProperties deserializeUserProperties(byte[] details) { return new UserProperties(Read(details)); }

        public byte[] serializeUserProperties(UserProperties properties)
        {
            return Encoding.UTF8.GetBytes(properties.json.ToString(Formatting.None));
        }
    }
}
