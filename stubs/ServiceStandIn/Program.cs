// Stand-in for the company's web service: answers the program's two look-ups from
// etiquettes.json, at the base address given as argument (App.config's baseurlApi).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ServiceStandIn
{
    class Program
    {
        static void Main(string[] args)
        {
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "etiquettes.json")));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string[] path = context.Request.Url.AbsolutePath.Substring(new Uri(args[0]).AbsolutePath.Length).Split('/');
                string body = path.Length == 3 && path[0] == "etiquette" ? Answer(data, path[1], Uri.UnescapeDataString(path[2])) : null;
                if (body == null)
                {
                    context.Response.StatusCode = 404;
                    body = "";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = body.StartsWith("{") ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// epc/{identifiant}: the etiquette's EPC as plain text. byepc/{epc}: the etiquette, with
        /// its purchasing company, as JSON.
        /// </summary>
        static string Answer(JObject data, string lookUp, string key)
        {
            if (lookUp == "epc")
            {
                JToken etiquette = data["etiquettes"].FirstOrDefault(e => (string)e["identifiant_etiquette"] == key);
                return etiquette == null ? "Identifiant inexistant" : (string)etiquette["epc"];
            }
            if (lookUp == "byepc")
            {
                JToken etiquette = data["etiquettes"].FirstOrDefault(e => string.Equals((string)e["epc"], key, StringComparison.OrdinalIgnoreCase));
                if (etiquette == null)
                {
                    return "EPC inexistant";
                }
                JObject answer = (JObject)etiquette.DeepClone();
                answer["entreprise_achat"] = data["entreprises"].FirstOrDefault(c => c["id"].ToString() == answer["entreprise_achat_id"].ToString());
                return answer.ToString();
            }
            return null;
        }
    }
}
