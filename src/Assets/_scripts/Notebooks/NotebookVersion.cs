/// <summary>
/// Holds an identifier string and three double version values, each behind a property that reads
/// and writes its backing field directly, with no validation and no defaults beyond null and zero.
/// </summary>
public class NotebookVersion {

	private string identifier;
	private double version;
	private double versionTesting;
	private double versionDebug;
	
	public string Identifier {
		get {
			return this.identifier;
		}
		set {
			identifier = value;
		}
	}
	
	public double Version {
		get {
			return this.version;
		}
		set {
			version = value;
		}
	}

	public double VersionTesting {
		get {
			return this.versionTesting;
		}
		set {
			versionTesting = value;
		}
	}
	
	public double VersionDebug {
		get {
			return this.versionDebug;
		}
		set {
			versionDebug = value;
		}
	}
	
}
