// Stand-in for the payment service: approves each posted form, with an authorization computed from it.
using System.Net;
using System.Security.Cryptography;
using System.Text;

static class Servicio
{
    public static void Ejecutar(string url)
    {
        HttpListener escucha = new HttpListener();
        escucha.Prefixes.Add(url);
        escucha.Start();
        while (true)
        {
            HttpListenerContext contexto = escucha.GetContext();
            string cuerpo = new StreamReader(contexto.Request.InputStream).ReadToEnd();
            uint hash = BitConverter.ToUInt32(SHA256.HashData(Encoding.UTF8.GetBytes(cuerpo)));
            contexto.Response.ContentType = "application/x-www-form-urlencoded";
            contexto.Response.OutputStream.Write(Encoding.ASCII.GetBytes($"respuesta=00&autorizacion={hash % 1000000:D6}"));
            contexto.Response.Close();
        }
    }
}
