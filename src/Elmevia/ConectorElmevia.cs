/*
 * Sends one payment transaction to a web service and copies its reply into a table. The input's
 * "url" entry is the endpoint, and every other entry becomes a form field of a POST that blocks
 * until the reply arrives. An empty url, a failed request or a non-success status all end in
 * ElmeviaException carrying only the inner message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Web;

namespace Elmevia
{
    public partial class ConectorElmevia
    {
        private static readonly HttpClient cliente = new HttpClient();

        /// <summary>
        /// Posts every input entry but "url", the service's address, as a form, and puts each field
        /// of the form-encoded answer into parametrosSalida.
        /// </summary>
        private static void enviarTransaccion(Hashtable parametrosEntrada, Hashtable parametrosSalida)
        {
            string url = parametrosEntrada["url"] as string;
            if (string.IsNullOrEmpty(url))
            {
                throw new ElmeviaException("Falta la url del servicio");
            }
            List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();
            foreach (DictionaryEntry entrada in parametrosEntrada)
            {
                if (!"url".Equals(entrada.Key))
                {
                    // Convert.ToString turns a null value into an empty field.
                    campos.Add(new KeyValuePair<string, string>(entrada.Key.ToString(), Convert.ToString(entrada.Value)));
                }
            }
            string respuesta;
            try
            {
                // GetResult blocks the caller and rethrows the task's own exception rather than an
                // AggregateException.
                HttpResponseMessage mensaje = cliente.PostAsync(url, new FormUrlEncodedContent(campos)).GetAwaiter().GetResult();
                mensaje.EnsureSuccessStatusCode();
                respuesta = mensaje.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                throw new ElmeviaException(e.Message);
            }
            // For "respuesta=00&autorizacion=123456" this gives respuesta "00" and autorizacion
            // "123456"; a repeated key arrives as its values joined by commas.
            NameValueCollection salida = HttpUtility.ParseQueryString(respuesta);
            foreach (string clave in salida)
            {
                parametrosSalida[clave] = salida[clave];
            }
        }
    }
}
