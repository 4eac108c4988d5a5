// Stand-ins for the licence classes of Aspose.Words and Aspose.Html. Those libraries are served
// only with a paid licence and nothing else of them is used: SetLicense always refuses.
using System;
using System.IO;

namespace Aspose.Words
{
    public class License
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("No licence can be applied to this stand-in.");
        }
    }
}

namespace Aspose.Html
{
    public class License
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("No licence can be applied to this stand-in.");
        }
    }
}
