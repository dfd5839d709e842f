/*
 * Contract for controls carrying a read-write flag marking them translatable.
 */
namespace RenraRix.Multilang
{
	public interface ITranslatable
	{
		bool Translatable { get; set; }
	}
}
