all: src/bin/OleDbStandIn.dll src/App_Data/milaRia.mdb src/App_Data/ip.mdb

# the OLE DB stand-in, which the site finds in its bin folder
src/bin/OleDbStandIn.dll: stubs/*.cs
	mkdir -p src/bin
	mcs -target:library -out:$@ -r:System.Data -r:System.Web -r:Mono.Data.Sqlite stubs/*.cs

# the databases, made from their SQL text
%.mdb: %.sql
	rm -f $@
	sqlite3 $@ < $<

run: all
	bash start.sh src 8080 /tmp/milaRia-run

test: all
	cd tests && dotnet test

.PHONY: all run test
