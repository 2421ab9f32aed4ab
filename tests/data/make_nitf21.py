# Makes the NITF 2.1 and NSIF 1.0 test files with GDAL (Debian's gdal-bin and python3-gdal):
#   /usr/bin/python3 tests/data/make_nitf21.py
# Only needed to remake the committed files; the tests read those.
import os
from osgeo import gdal

HERE = os.path.dirname(os.path.abspath(__file__))


def rpc(err_bias, err_rand):
    num = ' '.join(['1.0'] + ['0.0'] * 19)
    den = ' '.join(['1.0'] + ['0.0'] * 19)
    return {'ERR_BIAS': err_bias, 'ERR_RAND': err_rand, 'LINE_OFF': '2', 'SAMP_OFF': '2',
            'LAT_OFF': '34.05', 'LONG_OFF': '-117.19', 'HEIGHT_OFF': '400', 'LINE_SCALE': '2',
            'SAMP_SCALE': '2', 'LAT_SCALE': '0.01', 'LONG_SCALE': '0.01', 'HEIGHT_SCALE': '100',
            'LINE_NUM_COEFF': num, 'LINE_DEN_COEFF': den, 'SAMP_NUM_COEFF': num, 'SAMP_DEN_COEFF': den}


def image(rpc_metadata):
    ds = gdal.GetDriverByName('MEM').Create('', 4, 4, 1, gdal.GDT_Byte)
    ds.GetRasterBand(1).Fill(7)
    if rpc_metadata:
        ds.SetMetadata(rpc_metadata, 'RPC')
    return ds


def security(clas):
    return clas + ' ' * 166


# A TRE_OVERFLOW DES (DESVER .. DESSHL, then DESDATA) holding the overflowed TREs of image 1.
OVERFLOW_DES = ('TRE_OVERFLOW=01' + security('U') + 'IXSHD 001' + '0000'
                + 'OFLWAA00011OVERFLOWED1' + 'OFLWBB00005OVER2')


def main():
    path = os.path.join(HERE, 'nitf21.ntf')
    gdal.Translate(path, image(rpc('0000.50', '0000.25')), format='NITF', creationOptions=[
        'NUMI=2', 'FTITLE=Two images, a graphic, a text and a DES', 'FSCLAS=S', 'OSTAID=TESTSTA',
        'ONAME=Test Originator', 'IID1=FIRSTIMG', 'ICAT=VIS', 'ISCLAS=U', 'TRE=TESTBB=IMAGE TRE DATA',
        'FILE_TRE=TESTAA=FILE HEADER TRE', 'RESERVE_SPACE_FOR_TRE_OVERFLOW=YES',
        'CGM=SEGMENT_COUNT=1', 'TEXT=DATA_0=A short text segment.', 'NUMDES=1'])
    gdal.Translate(path, image(None), format='NITF', creationOptions=[
        'APPEND_SUBDATASET=YES', 'IC=NC', 'IID1=CLOUDIMG', 'ICAT=CLOUD', 'ISCLAS=C',
        'CGM=SEGMENT_COUNT=1', 'CGM=SEGMENT_0_SLOC_ROW=1', 'CGM=SEGMENT_0_SLOC_COL=1',
        'CGM=SEGMENT_0_SDLVL=2', 'CGM=SEGMENT_0_SALVL=1', 'CGM=SEGMENT_0_CCS_ROW=1',
        'CGM=SEGMENT_0_CCS_COL=1', 'CGM=SEGMENT_0_DATA=CGMDATA',
        'TEXT=DATA_0=A short text segment.', 'DES=' + OVERFLOW_DES])

    # Point image 1's IXSOFL at DES 1, and mark the graphic segment RESTRICTED.
    with open(path, 'r+b') as f:
        data = bytearray(f.read())
        ixsofl = data.index(b'TESTBB') - 3
        data[ixsofl:ixsofl + 3] = b'001'
        graphic = data.index(b'SY', data.index(b'CLOUDIMG'))
        data[graphic + 32] = ord('R')
        f.seek(0)
        f.write(data)

    gdal.Translate(os.path.join(HERE, 'nsif10.nsf'), image(rpc('0000.00', '0000.00')), format='NITF',
                   creationOptions=['FHDR=NSIF01.00', 'FTITLE=An NSIF file', 'IID1=NSIFIMG', 'ICAT=MS'])


main()
