using Jalvelix.Enums;

namespace Jalvelix.Models
{
    public class ErrorInfo
    {
        public string Message { get; set; }
        public ErrorType Code { get; set; }
    }
}
