// Stand-in for Microsoft.Toolkit.Parsers' RSS reader: reads RSS 2.0 items, with content:encoded
// and dc:creator where present, into RssSchema.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Toolkit.Parsers.Rss
{
    public class RssSchema
    {
        public string Title { get; set; }
        public string Summary { get; set; }
        public string Content { get; set; }
        public string ImageUrl { get; set; }
        public string Author { get; set; }
        public DateTime PublishDate { get; set; }
        public string InternalID { get; set; }
    }

    public class RssParser
    {
        static readonly XNamespace contenido = "http://purl.org/rss/1.0/modules/content/";
        static readonly XNamespace dc = "http://purl.org/dc/elements/1.1/";

        public IEnumerable<RssSchema> Parse(string data)
        {
            // Only RSS item elements are read, so an Atom feed gives an empty list here, unlike
            // the toolkit's parser, which also reads Atom.
            return XDocument.Parse(data).Descendants("item").Select(item =>
            {
                var descripcion = (string)item.Element("description");
                var contenidoHtml = (string)item.Element(contenido + "encoded") ?? descripcion;
                return new RssSchema
                {
                    Title = ((string)item.Element("title"))?.Trim(),
                    Summary = descripcion,
                    Content = contenidoHtml,
                    // The enclosure, else the first image in the content.
                    ImageUrl = (string)item.Element("enclosure")?.Attribute("url")
                        ?? Regex.Match(contenidoHtml ?? "", "<img[^>]+src\\s*=\\s*[\"']([^\"']+)", RegexOptions.IgnoreCase).Groups[1].Value,
                    Author = (string)item.Element(dc + "creator") ?? (string)item.Element("author"),
                    PublishDate = DateTime.TryParse((string)item.Element("pubDate"), out var fecha) ? fecha : DateTime.MinValue,
                    InternalID = (string)item.Element("guid") ?? (string)item.Element("link")
                };
            }).ToList();
        }
    }
}
