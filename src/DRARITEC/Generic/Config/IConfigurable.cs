/*
 * Lets an object configure itself from any number of config tables.
 */
namespace DRARITEC.Generic.Config {
	public interface IConfigurable {
		void Configure(params IConfigTable[] configTables);
	}
}
