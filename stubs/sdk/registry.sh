# Sourced by start.sh and test.sh: points the registry value that names the .NET SDK folder
# (HKLM\SOFTWARE\Microsoft\.NETFramework\sdkInstallRootv4.0) at the stand-ins in stubs/sdk/bin,
# through a registry of this checkout's own (MONO_REGISTRY_PATH), not the machine's.
sdk="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
export MONO_REGISTRY_PATH="$sdk/../../obj/registry"
export MONO_IOMAP=all
mkdir -p "$MONO_REGISTRY_PATH/LocalMachine/software/microsoft/.netframework"
echo "<values><value name=\"sdkInstallRootv4.0\" type=\"string\">$sdk/</value></values>" \
	> "$MONO_REGISTRY_PATH/LocalMachine/software/microsoft/.netframework/values.xml"
