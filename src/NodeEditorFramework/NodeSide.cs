namespace NodeEditorFramework {
    /// <summary>
    /// The general direction an element of a node is facing. 
    /// </summary>
    public enum NodeSide { Left = 4, Top = 3, Right = 2, Bottom = 1 }

}
