#!/usr/bin/env python3
"""Stand-in for the product's installer.

Written so that Activate.exe can be run on Linux under Mono: it writes the registry values that
the program reads, as the installer would, into Mono's registry store (HKLM lives under
/etc/mono/registry/LocalMachine, or under $MONO_REGISTRY_PATH/LocalMachine when that is set):

    HKLM\\software\\cymelor\\torvotia   InstallFolder, Activate\\SN
    HKLM\\software\\cymelor\\360dws     InstallFolder, Activate\\SN

    python3 stubs/install.py FOLDER_OF_ACTIVATE_EXE [SERIAL]   (SERIAL: 00000-00000-00000-00000)

InstallFolder gets the folder with a separator at its end. Other values under these keys stay.
"""
import os
import sys
import xml.etree.ElementTree as ET


def set_values(key, values):
    root = os.environ.get("MONO_REGISTRY_PATH") or "/etc/mono/registry"
    folder = os.path.join(root, "LocalMachine", *key.lower().split("\\"))
    os.makedirs(folder, exist_ok=True)
    path = os.path.join(folder, "values.xml")
    tree = ET.parse(path).getroot() if os.path.exists(path) else ET.Element("values")
    for name, text in values.items():
        for old in [v for v in tree if v.get("name") == name]:
            tree.remove(old)
        value = ET.SubElement(tree, "value", name=name, type="string")
        value.text = text
    ET.ElementTree(tree).write(path, encoding="unicode")


if __name__ == "__main__":
    folder = os.path.join(os.path.abspath(sys.argv[1]), "")
    serial = sys.argv[2] if len(sys.argv) > 2 else "00000-00000-00000-00000"
    for product in ("torvotia", "360dws"):
        set_values("software\\cymelor\\" + product, {"InstallFolder": folder})
        set_values("software\\cymelor\\" + product + "\\Activate", {"SN": serial})
