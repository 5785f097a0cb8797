/*
 * Declares an empty model class whose instances carry no data.
 */
namespace PelroTia.Models
{
    public class UninstallReason
    {
    }
}
