/*
 * Builds UnityWebRequest objects for one API host and adds the client id to relative URLs. makeGet
 * and makePost go through makeFullUrl, and makePost also uses makePostBody to build a WWWForm.
 * Requests come back unsent, so the caller sends and disposes them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Net;

public class JanusClient
{
    string domain;
    string clientId;

    public JanusClient(string domain, string clientId)
    {
        this.domain = domain;
        this.clientId = clientId;
    }

    public UnityWebRequest makeGet(string uri, Dictionary<string, string> qsParams = null)
    {
        return UnityWebRequest.Get(makeFullUrl(uri, qsParams));
    }

    public UnityWebRequest makePost(string uri, Dictionary<string, string> postParams, Dictionary<string, byte[]> fileParams = null)
    {
        string url = makeFullUrl(uri);
        WWWForm postBody = makePostBody(postParams, fileParams);

        return UnityWebRequest.Post(url, postBody);
    }

    public WWWForm makePostBody(Dictionary<string, string> requestParams, Dictionary<string, byte[]> fileParams = null)
    {

        // Build up form data
        WWWForm form = new WWWForm();

        // Text fields are added first, then any binary parts, each under its dictionary key.
        foreach (var param in requestParams)
        {
            form.AddField(param.Key, param.Value);
        }

        if (fileParams != null)
        {
            foreach (var param in fileParams)
            {
                form.AddBinaryData(param.Key, param.Value);
            }
        }

        return form;
    }

    public string makeFullUrl(string uri, Dictionary<string, string> qsParams = null)
    {
        // Absolute and protocol-relative URIs are returned unchanged, without the client id or any
        // query parameters.
        if (uri.StartsWith("http") || uri.StartsWith("//"))
        {
            return uri;
        }

        string url = makeQueryString(qsParams);

        return domain + uri + "?client_id=" + clientId + "&" + url;
    }

    public string makeQueryString(Dictionary<string, string> qsParams = null)
    {
        if (qsParams == null)
        {
            return "";
        }

        // Need to build the qsparams here
        var components = new List<string>();

        foreach (var param in qsParams)
        {
            // Only the values are URL-encoded; keys are joined as given.
            var encodedValue = WebUtility.UrlEncode(param.Value);
            components.Add( param.Key + "=" + encodedValue );
        }

        return string.Join("&", components);
    }
}
