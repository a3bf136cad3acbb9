namespace NodeEditorFramework {

    /// <summary>
    /// Method to connect your Nodes with. Can be bezier or straight lines.
    /// </summary>
    public enum ConnectionDrawMethod { Bezier, StraightLine }

}
