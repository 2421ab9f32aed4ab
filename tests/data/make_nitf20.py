# Assembles the NITF 2.0 test file byte by byte after MIL-STD-2500A (GDAL cannot write 2.0):
#   python3 tests/data/make_nitf20.py
# Only needed to remake the committed file; the tests read it.
import os

HERE = os.path.dirname(os.path.abspath(__file__))


def a(value, length):
    value = value.encode('latin-1') if isinstance(value, str) else value
    assert len(value) <= length, value
    return value + b' ' * (length - len(value))


def n(value, length):
    return str(value).zfill(length).encode()


def security(clas, downgrade=b''):
    fields = a(clas, 1) + a('', 40) + a('', 40) + a('', 40) + a('', 20) + a('', 20)
    if downgrade:
        return fields + a('999998', 6) + a(downgrade, 40)
    return fields + a('', 6)


def tres(*items):
    return b''.join(a(tag, 6) + n(len(data), 5) + data for tag, data in items)


def extension(data):
    return n(len(data) + 3, 5) + b'000' + data if data else n(0, 5)


image = (b'IM' + a('IMAGE20', 10) + a('01120000ZJAN98', 14) + a('', 17) + a('A NITF 2.0 image', 80)
         + security('U') + b'0' + a('Test source', 42) + n(2, 8) + n(2, 8) + b'INT' + a('MONO', 8)
         + a('VIS', 8) + b'08' + b'R' + b'N' + b'0' + b'NC' + b'1' + a('M', 2) + a('', 6) + b'N'
         + a('', 3) + b'0' + b'0' + b'B' + n(1, 4) + n(1, 4) + n(2, 4) + n(2, 4) + b'08' + n(1, 3)
         + n(0, 3) + n(0, 10) + a('1.0', 4) + extension(b'')
         + extension(tres(('TEST20', b'NITF 2.0 TRE DATA'))))
image_data = b'\x01\x02\x03\x04'


def symbol(sid, clas):
    return (b'SY' + a(sid, 10) + a('Symbol ' + sid, 20) + security(clas) + b'0' + b'B' + n(2, 4)
            + n(2, 4) + n(1, 4) + b'1' + n(2, 3) + n(1, 3) + n(0, 10) + n(0, 10) + b'0' + n(0, 6)
            + n(0, 3) + n(2, 3) + b'\x00\x00\x00\xff\xff\xff' + extension(b''))


def label(lid, clas, downgrade=b''):
    return (b'LA' + a(lid, 10) + security(clas, downgrade) + b'0' + b'R' + n(8, 2) + n(8, 2)
            + n(3, 3) + n(1, 3) + n(0, 10) + b'\xff\xff\xff' + b'\x00\x00\x00' + extension(b''))


text = (b'TE' + a('TEXT20', 10) + a('01120000ZJAN98', 14) + a('A NITF 2.0 text', 80) + security('U')
        + b'0' + b'STA' + extension(b''))
text_data = b'Text of a NITF 2.0 file.'

des = (b'DE' + a('TEST DES', 25) + b'01' + security('U') + n(0, 4))
des_data = b'DES DATA'

segments = [('I', image, image_data), ('S', symbol('SYMBOL1', 'U'), b'\x00\x00\x00\x00'),
            ('S', symbol('SYMBOL2', 'R'), b'\x00\x00\x00\x00'), ('L', label('LABEL1', 'C'), b'L1'),
            ('L', label('LABEL2', 'U', b'ON RELEASE'), b'L2'), ('T', text, text_data), ('D', des, des_data)]


def header(file_length, header_length):
    counts = b''
    for kind, sub, data in [('I', 6, 10), ('S', 4, 6), ('L', 4, 3), ('T', 4, 5), ('D', 4, 9)]:
        mine = [s for s in segments if s[0] == kind]
        counts += n(len(mine), 3) + b''.join(n(len(s[1]), sub) + n(len(s[2]), data) for s in mine)
    counts += n(0, 3)  # NUMRES
    return (b'NITF02.00' + b'03' + a('BF01', 4) + a('TESTSTA20', 10) + a('01120000ZJAN98', 14)
            + a('A NITF 2.0 file with symbols and labels', 80) + security('S', 'AFTER REVIEW')
            + n(1, 5) + n(1, 5) + b'0' + a('Test Originator 20', 27) + a('555-0100', 18)
            + n(file_length, 12) + n(header_length, 6) + counts + n(0, 5)
            + extension(tres(('FILE20', b'FILE HEADER TRE'))))


header_length = len(header(0, 0))
body = b''.join(s[1] + s[2] for s in segments)
with open(os.path.join(HERE, 'nitf20.ntf'), 'wb') as f:
    f.write(header(header_length + len(body), header_length) + body)
