/*
 * Removes the CompareType column from the ValueConvertSettings table, and the Down migration
 * restores it as a nullable text column.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace FieldGatewaySettings.Migrations
{
    /// <inheritdoc />
    public partial class RemoveCompareTypeFromValueConvertSetting : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored CompareType value, so a later rollback
            // cannot bring the old per-row values back.
            migrationBuilder.DropColumn(
                name: "CompareType",
                table: "ValueConvertSettings");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back re-creates the column with a default, so rows that exist at that point
            // get the default value rather than their old settings.
            migrationBuilder.AddColumn<string>(
                name: "CompareType",
                table: "ValueConvertSettings",
                type: "TEXT",
                nullable: true,
                defaultValue: "一致");
        }
    }
}
