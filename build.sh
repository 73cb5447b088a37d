#!/bin/sh
# Builds every part of the solution (the site's assemblies go to SollaDor.Web/src/bin) and the test project.
set -e
cd "$(dirname "$0")"
dotnet build SollaDor.sln -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q
