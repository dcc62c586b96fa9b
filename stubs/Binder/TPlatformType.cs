// Stands in for the controller emulator's binder: the platforms a controller program can run on.

/// <summary>The controller platforms.</summary>
public enum TPlatformType { VexCortex, VexPIC, VexIQ, TPT_OUYA, TPT_ANDROID }
