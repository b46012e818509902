// Namespaces the family's files use without importing them (file-scoped files such as
// CustomLatheTool.cs have no using lines at all).
global using ToolManager.Containers;
global using ToolManager.Model.Enums;
global using ToolManager.Model.Validation;
global using ToolManager.Properties;
global using ParameterEnums = ToolManager.Model.Enums.ParameterEnums;
