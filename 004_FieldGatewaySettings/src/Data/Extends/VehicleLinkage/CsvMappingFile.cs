/*
 * Defines a subclass of ImportFile that adds no members or behaviour of its own.
 */
namespace FieldGatewaySettings.Data.Extends.VehicleLinkage
{
    public class CsvMappingFile : ImportFile
    {
           public CsvMappingFile()
        {
        }


    }
}
