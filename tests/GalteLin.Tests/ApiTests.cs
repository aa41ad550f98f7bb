using System;
using System.Collections.Generic;
using System.Linq;
using LorsaNor;
using LorsaNor.Tests;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GalteLin.Tests
{
    /// <summary>The ingestion client against a loopback peer, and its converters on a LorsaNor SQLite file.</summary>
    public class ApiTests
    {
        [Fact]
        public void Open_GetsTheTokenAndOpensTheWebSocketWithIt_ErrorRepliesAreRefused()
        {
            using (var peer = new IngestionPeer())
            {
                var api = new API(null, null);
                Assert.Equal(API.OpenStatus.SUCCESS, api.open(peer.AuthUrl, "auth", "meter", "secret", peer.WsUrl, "/ingest"));
                api.close();
                Assert.Equal("/auth", peer.AuthPath);
                JObject credentials = JObject.Parse(peer.AuthBody);
                Assert.Equal("meter", (string)credentials["username"]);
                Assert.Equal("secret", (string)credentials["password"]);
                Assert.Equal("tok-123", peer.TokenSeen);

                // An error status, a reply without the Authorization header and a header that is not
                // "scheme token" all fail the authentication, and no WebSocket is opened.
                peer.TokenSeen = null;
                peer.AuthStatus = 401;
                Assert.Equal(API.OpenStatus.AUTHENTICATION_FAILED, api.open(peer.AuthUrl, "auth", "meter", "wrong", peer.WsUrl, "/ingest"));
                peer.AuthStatus = 200;
                peer.AuthHeader = null;
                Assert.Equal(API.OpenStatus.AUTHENTICATION_FAILED, api.open(peer.AuthUrl, "auth", "meter", "secret", peer.WsUrl, "/ingest"));
                peer.AuthHeader = "tok-123";
                Assert.Equal(API.OpenStatus.AUTHENTICATION_FAILED, api.open(peer.AuthUrl, "auth", "meter", "secret", peer.WsUrl, "/ingest"));
                Assert.Null(peer.TokenSeen);
            }
        }

        [Fact]
        public void CreateActivateDeactivate_SendTheActionsAndReportTheReplies()
        {
            using (var peer = new IngestionPeer())
            {
                var api = new API(null, null);
                var site = new Site("North weir", "1 Mill Lane");
                var device = new Device("North weir", "Logger 1", modelNumber: "4300");

                // Not connected: no request goes out.
                Assert.Equal(ResponseType.NotConnected, api.create(site).responseType);

                Assert.Equal(API.OpenStatus.SUCCESS, api.open(peer.AuthUrl, "auth", "meter", "secret", peer.WsUrl, "/ingest"));
                try
                {
                    peer.Reply = a => (string)a["resource"]["type"] == "Device"
                        ? "{\"type\":\"ResourceExistsError\",\"details\":\"exists\"}"
                        : "{\"type\":\"Success\",\"details\":\"created\"}";
                    List<Response> created = api.create(new List<IResource> { site, device });
                    Assert.Equal(new[] { ResponseType.Success, ResponseType.ResourceExistsError }, created.Select(r => r.responseType).ToArray());
                    Assert.Equal("exists", created[1].details);
                    Assert.True(api.isSuccess(created));

                    peer.Reply = a => "{\"type\":\"Success\"}";
                    Assert.Equal(ResponseType.Success, api.activate(site).responseType);
                    peer.Reply = a => "{\"type\":\"ResourceNotFoundError\",\"details\":\"no such site\"}";
                    Response deactivated = api.deactivate(site);
                    Assert.Equal(ResponseType.ResourceNotFoundError, deactivated.responseType);
                    Assert.False(api.isSuccess(new List<Response> { deactivated }));
                }
                finally
                {
                    api.close();
                }

                Assert.Equal(new[] { "Create", "Create", "Activate", "Deactivate" }, peer.Actions.Select(a => (string)a["type"]).ToArray());
                JObject sentSite = (JObject)peer.Actions[0]["resource"];
                Assert.Equal("Site", (string)sentSite["type"]);
                Assert.Equal("North weir", (string)sentSite["name"]);
                Assert.Equal("1 Mill Lane", (string)sentSite["address"]);
                Assert.Null(sentSite["latitude"]); // unset values are left out
                Assert.Equal("4300", (string)peer.Actions[1]["resource"]["modelNumber"]);
                Assert.Equal("Site", (string)peer.Actions[3]["resource"]["type"]);
            }
        }

        [Fact]
        public void Converters_TurnDatabaseRecordsIntoActionsTheSchemaAccepts()
        {
            using (TempDatabase t = new TempDatabase())
            {
                IDatabaseConnection conn = t.Conn;
                SiteID siteID = new LorsaNor.Site(conn).Create(null, "River site");
                SiteDef siteDef = conn.Cache.GetSiteBySiteID(null, siteID);
                siteDef.address = "2 Quay Road";
                siteDef.latitude = 52.5;
                new LorsaNor.Site(conn).Update(null, siteDef);
                ModuleDef module = new ModuleDef { m_strModuleName = "Level module", m_strModelNumber = "4150" };
                new FLDCCreate(conn).CreateModule(null, siteID, ref module);
                DataSetID dataSetID = new DataSetID(0);
                Assert.True(new CModules(conn).MakeDataSetOnUnitID(null, siteID, "Level", new DataTypeID(ENUM_DATA_TYPE.LEVEL),
                    module.m_UnitID, 0.001, 3, ref dataSetID, false));
                CDataSetEx dataSet = new CDataSetEx();
                Assert.True(new CDataSets(conn).GetDataSetOnDataSetID(null, dataSetID, ref dataSet));

                var api = new API(conn, null);
                Site site = API.siteFromSiteDef(conn.Cache.GetSiteBySiteID(null, siteID));
                Device device = api.deviceFromModuleDef(null, module);
                Quantity quantity = api.quantityFromDataSet(null, dataSet);
                quantity.addData(API.dataItemFromDataSample(new DataSample { acquisitionTime = new DateTime(2024, 5, 1, 12, 0, 0), reading = 0.25, dataType = new DataTypeID(ENUM_DATA_TYPE.LEVEL) }));
                Event bottle = api.eventFromDataSample(null, new DataSample
                {
                    acquisitionTime = new DateTime(2024, 5, 1, 13, 0, 0), reading = 4, unitID = module.m_UnitID,
                    dataType = new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT), extendedInfoID = new ExtendedInfoID(-1)
                });

                Assert.Equal("River site", site.name);
                Assert.Equal("2 Quay Road", site.address);
                Assert.Equal(52.5, site.latitude);
                Assert.Null(site.manhole); // empty database text is left out
                Assert.Equal("River site", device.site);   // found through the module's unit
                Assert.Equal("Level module", device.name);
                Assert.Equal(new[] { "River site", "Level module", "Level", "Level", "Meters" },
                    new[] { quantity.site, quantity.device, quantity.name, quantity.dataType, quantity.unit });
                Assert.Equal(new[] { "River site", "Level module", "Bottle 4" }, new[] { bottle.site, bottle.device, bottle.message });

                foreach (IResource r in new IResource[] { site, device, quantity, bottle, API.alarmFromInfo(DateTime.Now, "River site", "Level module", "High level") })
                {
                    string json = API.actionToRawJSON(API.ActionType.CREATE, r);
                    IList<string> errors;
                    Assert.True(Schema.actionIsValid(json, out errors), json + ": " + string.Join(" ", errors));
                }
                // A site without its name is refused.
                IList<string> refused;
                Assert.False(Schema.actionIsValid(API.actionToRawJSON(API.ActionType.CREATE, new Site(address: "nowhere")), out refused));
                Assert.NotEmpty(refused);
            }
        }
    }
}
